/*
 * Static helpers for files, binary and JSON saving, and textures, all keyed by paths relative to
 * Application.persistentDataPath. Most file-system methods first join the relative path to that
 * folder with GetCrossPlatformPath. The writers (CreateFile, SaveData, and through them
 * SaveTexture2D and EncryptSave) first call CheckAndCreateDirectory on the relative path so that
 * missing parent folders are made. ReadFile, ReadBytes and ReadLines return null for a missing
 * file instead of throwing. Binary loads pass through GameTypesBinder, which limits which types
 * the formatter may build. The encrypted save stacks ToJson, Encrypt and CreateFile, and the
 * encrypted load reverses that chain.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Newtonsoft.Json;


namespace Albevo
{
    public static class DataSaver
    {
        //Albevo.DataSaver 路径处理

        #region General
        public static string GetCrossPlatformPath(string filePath)
        {
            // Plain string join with '/', with no normalising. For example "Data/Log/Log.log"
            // becomes the persistent data folder followed by "/Data/Log/Log.log".
            return Application.persistentDataPath + "/" + filePath;
        }
        /// <summary>
        /// 创建一个文件
        /// </summary>
        /// <param name="filePath">要创建的路径</param>
        /// <param name="content">写入的内容</param>
        public static void CreateFile(string filePath, string content = "")
        {
            // This runs on the relative path before the join below, because
            // CheckAndCreateDirectory joins each segment itself. Passing it the joined path would
            // prefix the persistent folder twice.
            CheckAndCreateDirectory(filePath);
            filePath = GetCrossPlatformPath(filePath);
            // WriteAllText replaces any existing content. The default empty content leaves an
            // empty file, which gives AppendFile an existing target.
            File.WriteAllText(filePath, content);
        }

        /// <summary>
        /// 创建一个文件
        /// </summary>
        /// <param name="filePath">要创建的路径</param>
        /// <param name="bytes">写入的内容</param>
        public static void CreateFile(string filePath, byte[] bytes)
        {
            CheckAndCreateDirectory(filePath);
            filePath = GetCrossPlatformPath(filePath);
            // Same order as the text overload: folders are made from the relative path, then the
            // file is overwritten whole.
            File.WriteAllBytes(filePath, bytes);
        }

        /// <summary>
        /// 读取文本文件
        /// </summary>
        public static string ReadFile(string filePath)
        {
            filePath = GetCrossPlatformPath(filePath);
            if (File.Exists(filePath))
            {
                return File.ReadAllText(filePath);
            }
            // A missing file gives null rather than an exception, so callers must check before
            // using the text.
            return null;
        }

        /// <summary>
        /// 读取二进制文件
        /// </summary>
        public static byte[] ReadBytes(string filePath)
        {
            filePath = GetCrossPlatformPath(filePath);
            if (File.Exists(filePath))
            {
                return File.ReadAllBytes(filePath);
            }
            return null;
        }

        /// <summary>
        /// 追加内容到文件
        /// </summary>
        /// <param name="filePath">目标路径</param>
        /// <param name="newLine">追加的内容</param>
        public static void AppendFile(string filePath, string newLine)
        {
            filePath = GetCrossPlatformPath(filePath);
            if (File.Exists(filePath))
            {
                // Nothing is written and nothing is raised when the file is missing. No line break
                // is added, so callers must include their own separators.
                File.AppendAllText(filePath, newLine);
            }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="filePath">目标路径</param>
        public static void DeleteFile(string filePath)
        {
            filePath = GetCrossPlatformPath(filePath);
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        /// <summary>
        /// 读取文件中的每一行
        /// </summary>
        /// <param name="filePath">目标路径</param>
        public static string[] ReadLines(string filePath)
        {
            filePath = GetCrossPlatformPath(filePath);
            if (File.Exists(filePath))
            {
                return File.ReadAllLines(filePath);
            }
            return null;
        }

        /// <summary>
        /// 创建目录文件夹
        /// </summary>
        public static void CreateDirectory(string dirPath)
        {
            dirPath = GetCrossPlatformPath(dirPath);
            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }
        }

        /// <summary>
        /// 尝试根据目标路径创建目录,返回是否存在
        /// </summary>
        /// <param name="filePath">目标文件路径</param>
        public static bool CheckAndCreateDirectory(string filePath)
        {
            // The directory part keeps its trailing separator, for example "Data/Log/Log.log"
            // gives "Data/Log/". A bare file name gives "", which maps to the persistent folder
            // itself, so the method returns true at once.
            string dirPath = GetDirectoryPath(filePath);
            if (ExistsDirectory(dirPath))
            {
                return true;
            }
            else
            {
                //目录路径分割
                string[] dirPathParts = dirPath.Split('/','\\');
                // Splitting "Data/Log/" gives "Data", "Log" and a trailing empty part. The loop
                // grows the prefix one segment at a time, "Data/" then "Data/Log/", and creates
                // each missing one, so a parent always exists before its child.
                int length = dirPathParts.Length;
                string prefix = string.Empty;
                for (int i = 0; i < length; i++)
                {
                    prefix += dirPathParts[i]+"/";
                    if (!ExistsDirectory(prefix))
                    {
                        CreateDirectory(prefix);
                        Debug.LogFormat("Directory in {0} is created!", prefix);
                    }
                }
            }
            // False means at least one folder had to be checked for creation. True is returned
            // only when the whole directory already existed.
            return false;
        }

        /// <summary>
        /// 删除目录
        /// </summary>
        /// <param name="dirPath">目录路径</param>
        public static void DeleteDirectory(string dirPath)
        {
            dirPath = GetCrossPlatformPath(dirPath);
            if (Directory.Exists(dirPath))
            {
                // The recursive flag removes all files and subfolders along with the folder.
                Directory.Delete(dirPath, true);
            }
        }
        public static bool ExistsDirectory(string dirPath)
        {
            return Directory.Exists(GetCrossPlatformPath(dirPath));
        }
        public static bool ExistsFile(string filePath)
        {
            filePath = GetCrossPlatformPath(filePath);
            return File.Exists(filePath);
        }
        public static string GetFileName(string filePath)
        {
            // Taking the larger of the two last indexes accepts both '/' and '\\'. With no
            // separator the index is -1 and the whole string comes back, for example "a.png" stays
            // "a.png".
            int index = Mathf.Max(filePath.LastIndexOf('/'), filePath.LastIndexOf('\\'));
            return filePath.Substring(index + 1);
        }
        public static string GetDirectoryPath(string filePath)
        {
            //index , /home  , /home/ , home/app.exe
            int index = Mathf.Max(filePath.LastIndexOf('/'), filePath.LastIndexOf('\\'));
            // Results for the listed inputs are "/home" to "/", "/home/" to "/home/", and
            // "home/app.exe" to "home/". A name with no separator gives "".
            return filePath.Substring(0, index + 1);
        }
        /// <summary>
        /// 分割一个文件路径，分别赋值给对应参数(!!Unchecked!!)
        /// </summary>
        /// <param name="path">目标路径</param>
        /// <param name="dir">路径</param>
        /// <param name="fileName">文件名</param>
        /// <param name="extension">文件名扩展</param>
        public static void DividePath(string path, out string dir, out string fileName, out string extension)
        {
            dir = GetDirectoryPath(path) + "/";
            var tempName = GetFileName(path);
            // The split is at the last dot, so "save.tar.gz" gives the name "save.tar" and the
            // extension ".gz" with its dot. A name with no dot gets an empty extension.
            var lastDotIndex = tempName.LastIndexOf('.');
            if (lastDotIndex >= 0)
            {
                fileName = tempName.Substring(0, lastDotIndex);
                extension = tempName.Substring(lastDotIndex);
            }
            else
            {
                fileName = tempName;
                extension = string.Empty;
            }
        }

        /// <summary>
        /// 获取目录下所有绝对路径
        /// </summary>
        /// <param name="dirPath">文件路径（文件夹）</param>
        /// <param name="searchPattern">搜索格式匹配，格式详情：https://msdn.microsoft.com/zh-cn/library/wz42302f(v=vs.110).aspx </param>
        public static string[] GetFullPathInDirectory(string dirPath, string searchPattern = null)
        {
            dirPath = GetCrossPlatformPath(dirPath);
            // Directory.GetFiles returns absolute paths of files directly inside the folder,
            // without subfolders. It throws DirectoryNotFoundException if the folder is absent.
            return searchPattern == null ? Directory.GetFiles(dirPath) : Directory.GetFiles(dirPath, searchPattern);
        }

        /// <summary>
        /// 获取目录下所有文件名称
        /// </summary>
        /// <param name="dirPath">目标文件（文件夹）</param>
        public static string[] GetFileNamesInDirectory(string dirPath, string searchPattern = null)
        {
            var paths = GetFullPathInDirectory(dirPath, searchPattern);
            // Each absolute path is cut down to its file name by GetFileName, keeping the order
            // from GetFiles.
            return ForeachStrings(paths, GetFileName);
        }

        /// <summary>
        /// 转换数组的每个值
        /// </summary>
        public static string[] ForeachStrings(string[] strArray, Func<string, string> func)
        {
            // The result has the same length and order as the input, with func applied to each
            // element in turn.
            int length = strArray.Length;
            var result = new string[length];
            for (int i = 0; i < length; i++)
            {
                result[i] = func(strArray[i]);
            }
            return result;
        }

        /// <summary>
        /// 拷贝一个文件
        /// </summary>
        public static bool CopyFile(string sourceFileName, string destFileName)
        {
            // Existence is tested with the relative name, since ExistsFile does its own join. The
            // names are only joined after that.
            if (!ExistsFile(sourceFileName))
            {
                Debug.LogFormat("The file in {0} is not existed", sourceFileName);
                return false;
            }
            sourceFileName = GetCrossPlatformPath(sourceFileName);
            destFileName = GetCrossPlatformPath(destFileName);
            // File.Copy without an overwrite flag throws IOException if the destination exists.
            // The destination folder is not created here.
            File.Copy(sourceFileName, destFileName);
            return true;
        }
        #endregion

        #region Serializer
        /// <summary>
        /// BinaryFormatter needs every object in the graph to be marked [Serializable]. No binder
        /// is set because a binder only acts when reading.
        /// </summary>
        public static byte[] ToBytes(object data)
        {
            IFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            formatter.Serialize(stream, data);
            byte[] bytes = stream.ToArray();
            stream.Close();
            return bytes;
        }
        public static object FromBytes(byte[] bytes)
        {
            MemoryStream stream = new MemoryStream(bytes);
            // Reading goes through GameTypesBinder, so the stream can only produce the type kinds
            // it lets through.
            IFormatter formatter = new BinaryFormatter { Binder = new GameTypesBinder() };
            var obj = formatter.Deserialize(stream);
            stream.Close();
            return obj;
        }
        public static void SaveData(object data, string filePath)
        {
            // Folders are made before FileMode.Create, which makes the file or truncates an
            // existing one.
            CheckAndCreateDirectory(filePath);
            filePath = GetCrossPlatformPath(filePath);
            using FileStream stream = new FileStream(filePath, FileMode.Create);
            IFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, data);
            stream.Close();
        }
        /// <summary>
        /// 泛型读取数据（不知道写入类型时慎用）
        /// </summary>
        public static T LoadData<T>(string filePath)
        {
            // The cast throws InvalidCastException when the stored object is not a T.
            return (T)LoadData(filePath);
        }

        /// <summary>
        /// 读取数据（不知道数据类型时慎用）
        /// </summary>
        public static object LoadData(string filePath)
        {
            // Unlike ReadFile there is no existence check here, so FileMode.Open throws
            // FileNotFoundException for a missing file.
            filePath = GetCrossPlatformPath(filePath);
            using FileStream stream = new FileStream(filePath, FileMode.Open);
            IFormatter formatter = new BinaryFormatter { Binder = new GameTypesBinder() };
            object data = formatter.Deserialize(stream);
            stream.Close();
            return data;
        }

        /// <summary>
        /// Lets the binary reader make only the game's and the engine's types and plain values, so
        /// a changed save file can make no other object.
        /// </summary>
        class GameTypesBinder : SerializationBinder
        {
            /// <summary>
            /// The formatter calls this for each type name found in the stream, and uses the Type
            /// returned here to build the object.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // The true flag makes an unknown type name throw rather than return null.
                Type type = Type.GetType(typeName + ", " + assemblyName, true);
                // Accepted types come from the assembly holding DataSaver, the assembly holding
                // Vector3, primitive types, and string. Any other type ends in the
                // SerializationException below, which aborts the whole Deserialize call.
                if (type.Assembly == typeof(DataSaver).Assembly || type.Assembly == typeof(Vector3).Assembly || type.IsPrimitive || type == typeof(string))
                {
                    return type;
                }
                throw new SerializationException("Not a type of the game's data: " + type);
            }
        }
        #endregion

        #region Texture2D

        /// <summary>
        /// 渲染纹理转Texture2D
        /// </summary>
        public static Texture2D ToTexture2D(RenderTexture renderTex)
        {
            int width = renderTex.width;
            int height = renderTex.height;
            // ARGB32 without mipmaps, sized to the render texture so the full area can be read.
            Texture2D t2d = new Texture2D(width, height, TextureFormat.ARGB32, false);
            // ReadPixels reads from whatever RenderTexture.active is. The current target is saved
            // here and restored afterwards so that other rendering keeps its target.
            var storeActive = RenderTexture.active;
            RenderTexture.active = renderTex;
            // ReadPixels copies into the texture's CPU-side pixels, and Apply uploads them so the
            // texture shows the new content when drawn.
            t2d.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            t2d.Apply();
            RenderTexture.active = storeActive;
            return t2d;
        }

        /// <summary>
        /// 保存渲染纹理到目标Texture2D
        /// </summary>
        public static void SaveRenderTextureTo(RenderTexture renderTex, Texture2D targetT2D)
        {
            int width = renderTex.width;
            int height = renderTex.height;
            var storeActive = RenderTexture.active;
            RenderTexture.active = renderTex;
            // Pixels are written starting at (0,0) of the target, so the target must be at least
            // as large as the render texture.
            targetT2D.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            targetT2D.Apply();
            RenderTexture.active = storeActive;
        }

        /// <summary>
        /// 保存Texture2D为文件
        /// </summary>
        public static void SaveTexture2D(Texture2D t2d, string path)
        {
            // The PNG bytes go through CreateFile, which makes missing folders and overwrites any
            // file at the path.
            var bytes = t2d.EncodeToPNG();
            CreateFile(path, bytes);
        }

        /// <summary>
        /// 保存渲染纹理为图片文件
        /// </summary>
        public static Texture2D SaveRenderTexture(RenderTexture renderTex, string savePath)
        {
            // The texture returned is the one that was encoded, so the caller holds it and can
            // keep using it.
            var t2d = ToTexture2D(renderTex);
            SaveTexture2D(t2d, savePath);
            return t2d;
        }

        public static Texture2D LoadTexture2D(string path)
        {
            var bytes = ReadBytes(path);
            // A missing file yields null here rather than an empty texture.
            if (bytes == null)
            {
                return null;
            }
            // The 2x2 size is only a start, because LoadImage resizes the texture to the decoded
            // image.
            Texture2D t2d = new Texture2D(2, 2);
            t2d.LoadImage(bytes);
            return t2d;
        }
        #endregion

        #region Json
        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
        /// <summary>
        /// 从Json反序列化到T
        /// </summary>
        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
        public static object FromJson(string json, Type type)
        {
            return JsonConvert.DeserializeObject(json, type);
        }

        /// <summary>
        /// Json转字典（只解析第一层）
        /// </summary>
        public static Dictionary<string, object> JsonToDictionary(string json)
        {
            // Only the top level becomes a dictionary. Nested JSON objects stay as Newtonsoft
            // JObject values.
            return JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
        }

        /// <summary>
        /// Json转字典（二次处理）
        /// </summary>
        public static Dictionary<string, object> JsonToDictionaries(string json)
        {
            //一次处理
            Dictionary<string, object> result = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
            //二次处理
            List<string> keyList = new List<string>();
            // Matching keys are gathered first, because assigning result[key] while enumerating
            // Keys would throw InvalidOperationException.
            foreach (var key in result.Keys)
            {
                var value = result[key];
                if (value is Newtonsoft.Json.Linq.JObject)
                {
                    keyList.Add(key);
                }
            }
            foreach (var key in keyList)
            {
                // Each nested JObject is written back to JSON text and parsed again by this same
                // method, so {"a":{"b":{"c":1}}} becomes dictionaries at every level. JSON arrays
                // are left as they are.
                result[key] =JsonToDictionaries(result[key].ToString());
            }
            return result;
        }

        /// <summary>
        /// 字典转Json
        /// </summary>
        public static string DictionaryToJson(Dictionary<string, object> dic)
        {
            return JsonConvert.SerializeObject(dic);
        }

        /// <summary>
        /// 打印字典的信息
        /// </summary>
        public static void PrintDictionary(System.Collections.IDictionary dic, string pairFormat= " [{0},{1}] ")
        {
            Debug.Log(GetDictionaryString(dic, pairFormat));
        }
        public static string GetDictionaryString(System.Collections.IDictionary dic, string pairFormat = " [{0},{1}] ")
        {
            System.Text.StringBuilder strB = new System.Text.StringBuilder();
            strB.Append("{");
            foreach (var key in dic.Keys)
            {
                var value = dic[key];
                if (value is System.Collections.IDictionary)
                {
                    // Nested dictionaries are printed by recursion. For {a:1, b:{c:2}} and the
                    // default format the result is "{ [a,1]  [b,{ [c,2] }] }", with pairs in the
                    // dictionary's enumeration order.
                    strB.AppendFormat(pairFormat, key, GetDictionaryString(value as System.Collections.IDictionary, pairFormat));
                }
                else
                {
                    strB.AppendFormat(pairFormat, key, value);
                }
            }
            strB.Append("}");
            return strB.ToString();
        }
        #endregion

        #region Encrypt
        public static string Encrypt(string toEncrypt)
        {
            return AESCrypt.Encrypt(toEncrypt);
        }
        public static string Decrypt(string toDecrypt)
        {
            return AESCrypt.Decrypt(toDecrypt);
        }
        public static void EncryptSave(object data, string filePath)
        {
            // The object is turned into Newtonsoft JSON first, then the encrypted string is
            // written as text through CreateFile, which makes folders and overwrites.
            var json = ToJson(data);
            CreateFile(filePath, Encrypt(json));
        }
        public static T DecryptLoad<T>(string filePath)
        {
            // This reverses EncryptSave: the text is read, decrypted, then parsed as JSON, so T
            // must match the saved data's shape.
            var json = ReadFile(filePath);
            json = Decrypt(json);
            return FromJson<T>(json);
        }
        public static object DecryptLoad(string filePath,Type dataType)
        {
            var json = ReadFile(filePath);
            json = Decrypt(json);
            return  FromJson(json, dataType);
        }
        #endregion

        #region Extension methods
        /// <summary>
        /// 获取最后一个分隔符后的子字符串
        /// </summary>
        public static string GetLastSubString(this string str, char divChar)
        {
            int index = str.LastIndexOf(divChar);
            // For "UnityEngine.Transform" with '.' this gives "Transform". Without the divider the
            // whole string is returned.
            return index >= 0 ? str.Substring(index + 1) : str;
        }
        /// <summary>
        /// 创建一个组件对象
        /// </summary>
        /// <param name="componentType">组件类型</param>
        public static Component CreateComponentObject(Type componentType)
        {
            // The type's full name is cut after its last dot, so typeof(QLog) names the new
            // GameObject "QLog". A nested type keeps its "Outer+Inner" form.
            var objectName = GetLastSubString(componentType.ToString(), '.');
            GameObject go = new GameObject(objectName);
            // AddComponent needs a Component-derived type. The new GameObject is created in the
            // active scene.
            return go.AddComponent(componentType);
        }
        #endregion

        #region Others
        /// <summary>
        /// 获取类型的名称
        /// </summary>
        public static string GetTypeName<T>()
        {
            // For a plain class this gives the name without its namespace, for example
            // "TransformData".
            var fullName = typeof(T).ToString();
            return GetLastSubString(fullName, '.');
        }
        #endregion
    }
}
