/*
 * Keeps a JSON list of level records in PlayerPrefs and uploads the entire list as one form field
 * to its own endpoint. SendNewMinStep and SendPlayProcess each update the stored list and then
 * call Post, which goes through GetWWW. GetWWW returns null while nothing is stored, so Post then
 * sends nothing. Each request keeps, in sentRecords, a snapshot of the list it carried. On a
 * successful reply, FeedbackFunc uses that snapshot to delete only the matching entries from the
 * list stored now. A step of 0 or 1 marks a play-process entry, and higher steps hold a level's
 * best.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Albevo.Net
{
    [System.Serializable]
    public class MinStepBreakRecord
    {
        public int level;
        public int step;
        public string rollSteps;

        public MinStepBreakRecord(int p_level, int p_step, string p_rollSteps)
        {
            level = p_level;
            step = p_step;
            rollSteps = p_rollSteps;
        }
    }

    /// <summary>
    /// Queues play records in PlayerPrefs and uploads the whole queue; a record leaves the queue
    /// only after a successful reply to a request that carried it.
    /// </summary>
    public class BreakMinStepNB : NetBehaviour
    {
        /// <summary>
        /// PlayerPrefs key that holds the whole queue as one JSON string; every load, save and
        /// clear here uses it.
        /// </summary>
        const string BreakRecordKeyName = "BreakMinStepNB_Record";
        // The records each request in flight carries, so its reply clears only those.
        readonly Dictionary<WWW, List<MinStepBreakRecord>> sentRecords = new Dictionary<WWW, List<MinStepBreakRecord>>();

        public override string URL { get { return @"http://records.example/" + minUrl; } }
        protected override string minUrl { get { return "mail/add"; } }

        public override System.Type DataType { get { return null; } }

        string LoadDataString()
        {
            if (PlayerPrefs.HasKey(BreakRecordKeyName))
            {
                return PlayerPrefs.GetString(BreakRecordKeyName);
            }
            return null;
        }

        List<MinStepBreakRecord> LoadData()
        {
            if (PlayerPrefs.HasKey(BreakRecordKeyName))
            {
                return DataSaver.FromJson<List<MinStepBreakRecord>>(PlayerPrefs.GetString(BreakRecordKeyName));
            }
            return null;
        }

        /// <summary>
        /// Overwrites the whole queue and flushes PlayerPrefs at once, so queued records are
        /// already on disk before any upload.
        /// </summary>
        void Save(List<MinStepBreakRecord> newRecord)
        {
            PlayerPrefs.SetString(BreakRecordKeyName, DataSaver.ToJson(newRecord));
            PlayerPrefs.Save();
        }

        void ClearData()
        {
            PlayerPrefs.DeleteKey(BreakRecordKeyName);
        }

        /// <summary>
        /// Adds or lowers the best for a level, then posts the queue. Example: with a stored best
        /// of 7, a newMinStep of 5 replaces the step and the roll string. A newMinStep of 9 leaves
        /// the record as it is and skips the save, but Post still resends whatever is queued.
        /// </summary>
        public void SendNewMinStep(int level, int newMinStep, string minStepString)
        {
            var oldRecords = LoadData();
            bool needSave = false;
            if (oldRecords == null)
            {
                oldRecords = new List<MinStepBreakRecord>();
                oldRecords.Add(new MinStepBreakRecord(level, newMinStep, minStepString));
                needSave = true;
            }
            else
            {
                // Play-process records of the level hold 0 or 1 in step; a best takes at least two rolls.
                MinStepBreakRecord foundRecord = oldRecords.Find(item => item.level == level && item.step > 1);
                if (foundRecord == null)
                {
                    oldRecords.Add(new MinStepBreakRecord(level, newMinStep, minStepString));
                    needSave = true;
                }
                else
                {
                    // A tie also counts, so an equal step refreshes the stored roll string.
                    if (foundRecord.step >= newMinStep)
                    {
                        foundRecord.step = newMinStep;
                        foundRecord.rollSteps = minStepString;
                        needSave = true;
                    }
                }
            }
            if (needSave)
            {
                Save(oldRecords);
            }
            Post();
        }

        /// <summary>
        /// Appends a play entry whose step is 1 when the player died and 0 otherwise; these entries
        /// are not merged, so each call adds one more to the queue.
        /// </summary>
        public void SendPlayProcess(int level, bool isDead, string playProcess)
        {
            int deadStepInt = isDead ? 1 : 0;

            var oldRecords = LoadData();
            if (oldRecords == null)
            {
                oldRecords = new List<MinStepBreakRecord>();
            }
            oldRecords.Add(new MinStepBreakRecord(level, deadStepInt, playProcess));
            Save(oldRecords);
            Post();
        }

        /// <summary>
        /// Builds a request only when something is queued. The snapshot is stored under this WWW so
        /// that its reply can find exactly what it carried.
        /// </summary>
        protected override WWW GetWWW()
        {
            WWWForm form = GetWWWForm();
            if (form != null)
            {
                Debug.Log(PackerWWW.ToString(form.data));
                WWW www = new WWW(URL, form);
                // Loaded straight after the form text was read, so the snapshot holds the same
                // records the request carries.
                sentRecords[www] = LoadData();
                return www;
            }
            else
            {
                return null;
            }
        }

        protected override WWWForm GetWWWForm()
        {
            WWWForm form = new WWWForm();

            string dataJson = LoadDataString();
            // An empty or missing queue yields no form, which GetWWW turns into no request.
            if (string.IsNullOrEmpty(dataJson))
            {
                form = null;
            }
            else
            {
                form.AddField("content", dataJson);
                form.AddField("email", "PlayProcess@records.example");
                form.AddField("gameType", 2);
                form.AddField("deviceId", GetUserID());
                form.AddField("channel", "10053"); // 游戏id,每个游戏唯一
            }
            return form;
        }

        /// <summary>
        /// A status-0 reply removes the records this request sent; records added or replaced after
        /// it started stay queued.
        /// </summary>
        protected override void FeedbackFunc(WWW www)
        {
            // GetDataFromWWW returns non-null, empty string included, only for a status-0 reply,
            // so any failure leaves the whole queue stored for the next Post.
            string dataJson = GetDataFromWWW(www);
            List<MinStepBreakRecord> sent = sentRecords[www];
            // The entry is dropped before the result is checked, so the snapshot of a failed
            // request does not linger; its records stay in PlayerPrefs.
            sentRecords.Remove(www);
            if (dataJson != null)
            {
                Debug.Log("新记录已寄出!");
                var records = LoadData() ?? new List<MinStepBreakRecord>();
                // Each sent entry removes at most one stored entry with equal level, step and
                // rollSteps. Example: the request sent (3,5,x), and meanwhile a new best replaced
                // that entry with (3,4,y). No match is found, Remove(null) does nothing, and the
                // newer best stays queued.
                sent.ForEach(item => records.Remove(records.Find(r => r.level == item.level && r.step == item.step && r.rollSteps == item.rollSteps)));
                if (records.Count > 0)
                {
                    Save(records);
                }
                else
                {
                    // Deleting the key, rather than saving an empty list, makes LoadDataString
                    // return null, so later Posts send nothing.
                    ClearData();
                }
            }
            else
            {
                Debug.Log("新记录寄送失败!");
            }
        }

        override protected void OnFeedback(object dataObj)
        {
        }
    }
}
