/*
 * Holds the latest debug message in a lazily created shared instance; AddMessage replaces the
 * stored message and ShowMessage returns it, or null before any message was added.
 */
using System;
using System.Collections.Generic;
namespace Sensor
{
    public class ValsatoDebugInDll
    {
        //单例
        private static ValsatoDebugInDll mgr;
        public static ValsatoDebugInDll Manager
        {
            get
            {
                if (mgr == null)
                {
                    mgr = new ValsatoDebugInDll();
                }
                return mgr;
            }
        }
        /// <summary>
        /// 保存Debug.log信息
        /// </summary>
        List<string> msg = new List<string>();
        /// <summary>
        /// Clearing first means the list never holds more than one message.
        /// </summary>
        public void AddMessage(String str)
        {
            msg.Clear();
            msg.Add(str);
        }
        /// <summary>
        /// 打印最新的Debug.log信息
        /// </summary>
        public String ShowMessage()
        {
            if (msg.Count > 0)
                return msg[msg.Count - 1];
            return null;
        }
    }
}
