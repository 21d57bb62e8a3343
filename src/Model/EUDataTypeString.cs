/*
 * Provides one shared String data type, created lazily on the first call. Its classifier ID
 * depends on how many classifiers existed at that moment.
 */
using System;

namespace ExcelToEcore.Model
{
    public class EUDataTypeString : EUDataType
    {
        static EUDataTypeString SingletonInstance = null;
        public static EUDataTypeString GetEUDataTypeString()
        {
            if (SingletonInstance == null)
                SingletonInstance = new EUDataTypeString();

            return SingletonInstance;
        }

        private EUDataTypeString() : base("String", typeof(string), true) { }
    }
}
