using System;
using System.Collections.Generic;
using System.Text;
using Albevo;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// Reads a level's stored solution from GameController's pass-roll path: a TextAsset in
    /// Resources (PassRoll/&lt;level&gt;) in classical mode, a file under the persistent data path
    /// otherwise. The text holds one letter a move, the way the play records write rolls:
    /// U, D, L, R roll that way, S switches to the other half of a split block; anything else
    /// (line breaks, spaces) is skipped.
    /// </summary>
    public static class PassRollSaver
    {
        [Serializable]
        public class LevelPassData
        {
            /// <summary>
            /// The moves in order; None switches to the other half.
            /// </summary>
            public RollDirection[] rolls;

            /// <summary>
            /// The number of rolls, switches not counted.
            /// </summary>
            public int StepCount
            {
                get
                {
                    return Array.FindAll(rolls, item => item != RollDirection.None).Length;
                }
            }
        }

        /// <summary>
        /// Null when the level has no stored solution.
        /// </summary>
        public static LevelPassData LoadData(string mapName)
        {
            string path = GameController.PassRollPath + mapName;
            string text = null;
            if (GameController.IsResources)
            {
                TextAsset textAsset = Resources.Load<TextAsset>(path);
                if (textAsset != null)
                {
                    text = Encoding.UTF8.GetString(textAsset.bytes);
                }
            }
            else
            {
                text = DataSaver.ReadFile(path);
            }

            if (text == null)
            {
                return null;
            }
            List<RollDirection> rolls = new List<RollDirection>();
            foreach (char letter in text.ToUpperInvariant())
            {
                switch (letter)
                {
                    case 'U':
                        rolls.Add(RollDirection.Up);
                        break;
                    case 'D':
                        rolls.Add(RollDirection.Down);
                        break;
                    case 'L':
                        rolls.Add(RollDirection.Left);
                        break;
                    case 'R':
                        rolls.Add(RollDirection.Right);
                        break;
                    case 'S':
                        rolls.Add(RollDirection.None);
                        break;
                }
            }
            return new LevelPassData { rolls = rolls.ToArray() };
        }

        /// <summary>
        /// The solution's number of rolls, 0 when there is none.
        /// </summary>
        public static int GetMinStep(string mapName)
        {
            LevelPassData data = LoadData(mapName);
            return data != null ? data.StepCount : 0;
        }
    }
}
