using UnityEngine;

namespace Albevo.Net
{
    /// <summary>
    /// Asks the game server whether it holds data for this device, as after a reinstall. The
    /// reply's data is a bare true or false.
    /// </summary>
    public class SynchronizeDataNB : NetBehaviour
    {
        public static SynchronizeDataNB Instance { get; private set; }

        /// <summary>
        /// False until a reply says true; a failed request leaves it false.
        /// </summary>
        public bool HasDataInNet { get; private set; }

        protected override string minUrl { get { return @"data/exists"; } }

        public override System.Type DataType { get { return typeof(bool); } }

        void Awake()
        {
            Instance = this;
        }

        protected override WWWForm GetWWWForm()
        {
            WWWForm form = new WWWForm();
            form.AddField("deviceId", GetUserID());
            return form;
        }

        /// <summary>
        /// The payload text is the bool's own text, "True" or "False", which is not JSON, so it is
        /// parsed here instead of by GetDataFromJson.
        /// </summary>
        protected override void FeedbackFunc(WWW www)
        {
            string dataString = GetDataFromWWW(www);
            if (!string.IsNullOrEmpty(dataString))
            {
                OnFeedback(bool.Parse(dataString));
            }
        }

        protected override void OnFeedback(object dataObj)
        {
            HasDataInNet = (bool)dataObj;
        }
    }
}
