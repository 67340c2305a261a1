/*
 * Serializable record holding a name and an untyped value, built on RecordBase.
 */
namespace WNDBLoader
{
    using MeldaVex.DBConnection;
    using System;

    [Serializable]
    public class RecordValues : RecordBase
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }
}
