/*
 * Writes every Error and Exception log message to Data/Log/Log.log under the persistent data
 * folder. The object survives scene loads. Unity may call logMessageReceivedThreaded from any
 * thread, so the callback only queues entries under a lock. Update then empties the queue on the
 * main thread and does the file appends there. CreateQLog makes the hosting GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
namespace Dalrero.Generic
{
    public class QLog : MonoBehaviour
    {
        public class LogData
        {
            public LogType logType;
            public string condition;
            public string stacktrace;
        }
        private Queue<LogData> threadedLogs = new Queue<LogData>();

        /// <summary>
        /// 保存地址 ：Data/Log/Log.log
        /// </summary>
        public const string LogSavePath = "Data/Log/Log.log";

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
            // AppendFile writes only to an existing file, so the log file is made first.
            if (!Albevo.DataSaver.ExistsFile(LogSavePath))
            {
                Albevo.DataSaver.CreateFile(LogSavePath);
            }
            Application.logMessageReceivedThreaded += CaptureLogThread;
        }
        private void Update()
        {
            while (threadedLogs.Count > 0)
            {
                LogData item;
                lock (threadedLogs)
                {
                    item = threadedLogs.Dequeue();
                }
                // Each entry is written as the message, "@", then the stack trace. No separator is
                // added between entries.
                Albevo.DataSaver.AppendFile(LogSavePath, item.condition + "@" + item.stacktrace);
            }
        }
        private void CaptureLogThread(string condition, string stacktrace, LogType type)
        {
            LogData data = new LogData { condition = condition, stacktrace = stacktrace, logType = type };
            // Log, Warning and Assert messages are dropped. Only errors and exceptions are queued.
            if (type == LogType.Error || type == LogType.Exception)
            {
                lock (threadedLogs)
                {
                    threadedLogs.Enqueue(data);
                }
            }
        }
        /// <summary>
        /// 创建一个QLog对象
        /// </summary>
        public static void CreateQLog()
        {
            // AddComponent runs Awake at once, so the log file and the log handler are set up
            // before this call returns.
            Albevo.DataSaver.CreateComponentObject(typeof(QLog));
        }
    }
}
