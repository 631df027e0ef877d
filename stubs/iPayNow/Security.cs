// Stand-in for the iPayNow SDK's Security helper (SDK not available here): MD5 as lowercase hex.
using System.Text;

public class Security
{
    public static string MD5(string str)
    {
        byte[] hash = global::System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(str ?? ""));
        return global::System.Convert.ToHexString(hash).ToLowerInvariant();
    }
}
