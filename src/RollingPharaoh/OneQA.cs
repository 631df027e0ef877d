/*
 * Serializable question with an ID, text and answer choices; EndThanks returns a new closing
 * message with no ID and one answer on every read.
 */
using UnityEngine;
using System;

namespace Dalrero.RollingPharaoh
{
    [System.Serializable]
    public class OneQA 
    {
        public string id;
        public string question;
        public string[] answer;

        public static OneQA EndThanks
        {
            get
            {
                return new OneQA()
                {
                    question = "感谢您的反馈！",
                    answer = new string[] { "不用谢!" }
                };
            }
        }
    }
}
