using System.Configuration;

namespace BelleTix.Utils
{
    /// <summary>
    /// The MongoDB server of the translations: connection string SOMSightMongo and database name MongoDatabaseName.
    /// </summary>
    public static class MongoSettings
    {
        public static string ConnectionString => ConfigurationManager.ConnectionStrings["SOMSightMongo"].ConnectionString;
        public static string DatabaseName => ConfigurationManager.AppSettings["MongoDatabaseName"];
    }
}
