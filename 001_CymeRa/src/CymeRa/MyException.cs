/*
 * An exception that prefixes its text with a fixed tag, appends the raw text to a call log and
 * throws itself as soon as it is constructed. The serialization constructor restores the tagged
 * text so the overridden Message works after remoting.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace CymeRa {
    [Serializable()]
    class MyException : Exception {
        string MyMess;

        public override string Message {
            get { return MyMess; }
        }

        internal MyException(string msg, uint hResult) : base("CymeRa Says: " + msg) {

            LogException(msg);
            HResult = (int)hResult;
            MyMess = Source = "CymeRa Says: " + msg;
            // Because the constructor throws, the new expression itself raises the exception, and
            // the caller never receives the instance.
            throw this;
        }


        internal MyException(string msg) : base("CymeRa Says: " + msg) {
            LogException(msg);
            MyMess = Source = "CymeRa Says: " + msg;
            throw this;
        }



        /// <summary>Remoting hands a refusal to the driver with its text and number.</summary>
        protected MyException(SerializationInfo info, StreamingContext context) : base(info, context) {
            MyMess = base.Message;
        }

        void LogException(string fc) {
            // TickCount is milliseconds since system start, written after the message so log
            // entries can be ordered in time.
            long ticks = System.Environment.TickCount;
            StreamWriter sw = File.AppendText(MyUtils.CNST.DataPath + "ASCOMCalls.txt");
            sw.WriteLine("");
            sw.WriteLine("Exception Message=" + fc + " " + ticks);
            sw.Close();
        }
    }
}
