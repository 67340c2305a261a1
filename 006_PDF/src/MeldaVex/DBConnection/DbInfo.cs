namespace MeldaVex.DBConnection
{
    /// <summary>
    /// Version, kind (mobile copy or office database) and country of the connected database.
    /// Compares with a version number, e.g. dbInfo &gt;= DbInfo.DB_22305.
    /// </summary>
    public class DbInfo
    {
        public const int DB_22305 = 22305;

        public DbInfo(int dbVersion, bool mobile, int land)
        {
            DbVersion = dbVersion;
            Mobile = mobile;
            Land = land;
        }

        public int DbVersion { get; }
        public bool Mobile { get; }
        public int Land { get; }

        public static bool operator >=(DbInfo info, int version)
        {
            return info != null && info.DbVersion >= version;
        }

        public static bool operator <=(DbInfo info, int version)
        {
            return info != null && info.DbVersion <= version;
        }

        public override string ToString()
        {
            return DbVersion.ToString();
        }
    }
}
