/*
 * Gives MongoDB-backed repositories a database handle and two helpers: Collection gets a
 * collection by name, and IdIs builds an equality filter on _id. The static constructor runs once
 * before the type is first used. It registers a Guid serializer with the standard representation
 * and then runs the mapping initialization.
 */
using System;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;
using MongoDB.Driver;

namespace SOMSightRepositories.Common
{
    /// <summary>
    /// Base of the repositories kept in MongoDB: the database of the connection string and database name given.
    /// </summary>
    public class MongoRepository
    {
        protected readonly IMongoDatabase Database;

        static MongoRepository()
        {
            // TryRegisterSerializer leaves an already registered Guid serializer in place instead
            // of throwing.
            BsonSerializer.TryRegisterSerializer(new GuidSerializer(GuidRepresentation.Standard));
            BelleTix.Mapping.MappingConfig.Initialize();
        }

        public MongoRepository(string pConnectionString, string pDatabaseName)
        {
            Database = new MongoClient(pConnectionString).GetDatabase(pDatabaseName);
        }

        protected IMongoCollection<T> Collection<T>(string pTable)
        {
            return Database.GetCollection<T>(pTable);
        }

        protected static FilterDefinition<T> IdIs<T>(Guid pId)
        {
            return Builders<T>.Filter.Eq("_id", pId);
        }
    }
}
