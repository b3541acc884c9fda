// Stand-in for the MongoDB server (none here): a small MongoDB wire-protocol server on 127.0.0.1 with in-memory collections, for MongoDB.Driver.
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MongoStandIn
{
    public class MongoServer
    {
        private class Collection
        {
            public string Ns;
            public List<BsonDocument> Docs = new List<BsonDocument>();
        }

        private class MongoError : Exception
        {
            public int Code;

            public MongoError(int pCode, string pMessage) : base(pMessage)
            {
                Code = pCode;
            }
        }

        private readonly Dictionary<string, Collection> collections = new Dictionary<string, Collection>();
        private TcpListener listener;
        private int nextConnectionId, nextRequestId;

        public int Port { get; private set; }

        #region Connections
        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    client.NoDelay = true;
                    var id = Interlocked.Increment(ref nextConnectionId);
                    new Thread(() => Serve(client, id)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Serve(TcpClient pClient, int pConnectionId)
        {
            try
            {
                var stream = pClient.GetStream();
                var header = new byte[16];
                while (ReadFull(stream, header))
                {
                    int opCode = BitConverter.ToInt32(header, 12);
                    var body = new byte[BitConverter.ToInt32(header, 0) - 16];
                    // Only OP_MSG (2013) and the legacy OP_QUERY (2004) are served. Any other
                    // opcode, OP_COMPRESSED included, closes the connection, where a MongoDB
                    // server answers it.
                    if (!ReadFull(stream, body) || opCode != 2013 && opCode != 2004)
                        break;
                    var reply = opCode == 2013 ? HandleMsg(body, pConnectionId) : HandleQuery(body, pConnectionId);
                    var head = new byte[16];
                    BitConverter.GetBytes(16 + reply.Length).CopyTo(head, 0);
                    BitConverter.GetBytes(Interlocked.Increment(ref nextRequestId)).CopyTo(head, 4);
                    Array.Copy(header, 4, head, 8, 4);
                    BitConverter.GetBytes(opCode == 2013 ? 2013 : 1).CopyTo(head, 12);
                    stream.Write(head, 0, 16);
                    stream.Write(reply, 0, reply.Length);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException) { }
            finally
            {
                pClient.Close();
            }
        }

        private static bool ReadFull(Stream pStream, byte[] pBuffer)
        {
            int read = 0, n;
            while (read < pBuffer.Length && (n = pStream.Read(pBuffer, read, pBuffer.Length - read)) > 0)
                read += n;
            return read == pBuffer.Length;
        }

        private static BsonDocument ReadDoc(byte[] pBody, ref int pPos)
        {
            int length = BitConverter.ToInt32(pBody, pPos);
            using (var ms = new MemoryStream(pBody, pPos, length))
            {
                pPos += length;
                return BsonSerializer.Deserialize<BsonDocument>(ms);
            }
        }

        private static int CString(byte[] pBody, int pPos, out string pValue)
        {
            int zero = Array.IndexOf(pBody, (byte)0, pPos);
            pValue = Encoding.UTF8.GetString(pBody, pPos, zero - pPos);
            return zero + 1;
        }

        private static byte[] Prefixed(BsonDocument pReply, int pPrefix)
        {
            var bytes = pReply.ToBson();
            var result = new byte[pPrefix + bytes.Length];
            Buffer.BlockCopy(bytes, 0, result, pPrefix, bytes.Length);
            return result;
        }

        private byte[] HandleMsg(byte[] pBody, int pConnectionId)
        {
            int pos = 4;
            BsonDocument command = null;
            var sequences = new List<BsonElement>();
            while (pos < pBody.Length)
            {
                if (pBody[pos++] == 0)
                {
                    command = ReadDoc(pBody, ref pos);
                    continue;
                }
                string id;
                int stop = pos + BitConverter.ToInt32(pBody, pos);
                pos = CString(pBody, pos + 4, out id);
                var docs = new BsonArray();
                while (pos < stop)
                    docs.Add(ReadDoc(pBody, ref pos));
                sequences.Add(new BsonElement(id, docs));
            }
            sequences.ForEach(s => command[s.Name] = s.Value);
            return Prefixed(Run(command.GetValue("$db", "admin").AsString, command, pConnectionId), 5);
        }

        private byte[] HandleQuery(byte[] pBody, int pConnectionId)
        {
            string fullName;
            int pos = CString(pBody, 4, out fullName) + 8;
            var result = Prefixed(Run(fullName.Substring(0, fullName.IndexOf('.')), ReadDoc(pBody, ref pos), pConnectionId), 20);
            BitConverter.GetBytes(1).CopyTo(result, 16);
            return result;
        }
        #endregion

        #region Commands
        private BsonDocument Run(string pDb, BsonDocument pCommand, int pConnectionId)
        {
            var name = pCommand.GetElement(0).Name;
            var ns = pDb + "." + (pCommand[0].IsString ? pCommand[0].AsString : "");
            try
            {
                lock (collections)
                {
                    switch (name)
                    {
                        case "hello":
                        case "isMaster":
                            return Ok(new BsonDocument
                            {
                                { "helloOk", true }, { "ismaster", true }, { "isWritablePrimary", true },
                                { "maxBsonObjectSize", 16 * 1024 * 1024 }, { "maxMessageSizeBytes", 48000000 }, { "maxWriteBatchSize", 100000 },
                                { "localTime", DateTime.UtcNow }, { "logicalSessionTimeoutMinutes", 30 }, { "connectionId", pConnectionId },
                                { "minWireVersion", 0 }, { "maxWireVersion", 21 }, { "readOnly", false }
                            });
                        case "find":
                            var found = Select(ns, pCommand["filter"].AsBsonDocument, pCommand);
                            if (pCommand.Contains("projection"))
                                found = found.Select(d => Project(d, pCommand["projection"].AsBsonDocument));
                            return CursorReply(ns, found);
                        case "aggregate":
                            return CursorReply(ns, Aggregate(ns, pCommand["pipeline"].AsBsonArray));
                        case "insert":
                            return Insert(Coll(ns, true), pCommand);
                        case "update":
                            return Update(Coll(ns, true), pCommand);
                        case "delete":
                            return Delete(Coll(ns, true), pCommand);
                        case "endSessions":
                            return Ok(new BsonDocument());
                        default:
                            // Commands not listed above, getMore and createIndexes among them, get
                            // a bare ok 1 after logging. MongoDB runs the ones it knows and fails
                            // unknown names with code 59.
                            Console.Error.WriteLine("MongoStandIn: unknown command " + pCommand.ToJson());
                            return Ok(new BsonDocument());
                    }
                }
            }
            catch (Exception e)
            {
                var error = e as MongoError;
                return new BsonDocument { { "ok", 0.0 }, { "errmsg", error != null ? e.Message : name + ": " + e }, { "code", error != null ? error.Code : 1 } };
            }
        }

        private static BsonDocument Ok(BsonDocument pReply)
        {
            return pReply.Add("ok", 1.0);
        }

        private Collection Coll(string pNs, bool pCreate)
        {
            Collection coll;
            if (!collections.TryGetValue(pNs, out coll) && pCreate)
                collections[pNs] = coll = new Collection { Ns = pNs };
            return coll;
        }

        private IEnumerable<BsonDocument> Select(string pNs, BsonDocument pFilter, BsonDocument pOptions)
        {
            var coll = Coll(pNs, false);
            var docs = coll == null ? Enumerable.Empty<BsonDocument>() : coll.Docs.Where(d => Matches(d, pFilter));
            if (pOptions.Contains("sort"))
                docs = Sort(docs, pOptions["sort"].AsBsonDocument);
            docs = docs.Skip(pOptions.GetValue("skip", 0).ToInt32());
            int limit = pOptions.GetValue("limit", 0).ToInt32();
            return limit > 0 ? docs.Take(limit) : docs;
        }

        private IEnumerable<BsonDocument> Aggregate(string pNs, BsonArray pPipeline)
        {
            var coll = Coll(pNs, false);
            IEnumerable<BsonDocument> docs = coll == null ? new List<BsonDocument>() : coll.Docs;
            foreach (BsonDocument stage in pPipeline)
            {
                var arg = stage[0];
                switch (stage.GetElement(0).Name)
                {
                    case "$match": docs = docs.Where(d => Matches(d, arg.AsBsonDocument)); break;
                    case "$group": docs = Group(docs, arg.AsBsonDocument); break;
                    default: throw new MongoError(40324, "Unrecognized pipeline stage name: " + stage.GetElement(0).Name);
                }
            }
            return docs;
        }

        private static BsonDocument CursorReply(string pNs, IEnumerable<BsonDocument> pDocs)
        {
            // All results go in firstBatch with cursor id 0, so the driver has nothing to page.
            // MongoDB caps the first find batch (101 documents by default) and keeps the cursor
            // open.
            return Ok(new BsonDocument("cursor", new BsonDocument { { "firstBatch", new BsonArray(pDocs) }, { "id", 0L }, { "ns", pNs } }));
        }
        #endregion

        #region Writes
        private static BsonDocument Write(BsonDocument pCommand, string pItems, Func<BsonDocument, int, int> pWrite)
        {
            var errors = new BsonArray();
            var items = pCommand[pItems].AsBsonArray;
            int n = 0;
            for (int i = 0; i < items.Count; i++)
            {
                try
                {
                    n += pWrite(items[i].AsBsonDocument, i);
                }
                catch (MongoError e)
                {
                    errors.Add(new BsonDocument { { "index", i }, { "code", e.Code }, { "errmsg", e.Message } });
                    if (pCommand.GetValue("ordered", true).ToBoolean())
                        break;
                }
            }
            var reply = new BsonDocument("n", n);
            if (errors.Count > 0)
                reply.Add("writeErrors", errors);
            return Ok(reply);
        }

        private static BsonDocument Insert(Collection pColl, BsonDocument pCommand)
        {
            return Write(pCommand, "documents", (doc, i) =>
            {
                Add(pColl, doc);
                return 1;
            });
        }

        private static BsonDocument Update(Collection pColl, BsonDocument pCommand)
        {
            var upserted = new BsonArray();
            int modified = 0;
            var reply = Write(pCommand, "updates", (update, i) =>
            {
                var query = update["q"].AsBsonDocument;
                // Only the first match is updated whatever multi says, and u is always a whole
                // replacement. An update using $set is stored with $set as a field name, where
                // MongoDB applies the operator.
                int index = pColl.Docs.FindIndex(d => Matches(d, query));
                if (index < 0 && update.GetValue("upsert", false).ToBoolean())
                {
                    var doc = Add(pColl, Replace(Seed(query), update["u"].AsBsonDocument));
                    upserted.Add(new BsonDocument { { "index", i }, { "_id", doc["_id"] } });
                    return 1;
                }
                if (index < 0)
                    return 0;
                var changed = Replace(pColl.Docs[index], update["u"].AsBsonDocument);
                CheckUnique(pColl, changed, pColl.Docs[index]);
                modified += changed.Equals(pColl.Docs[index]) ? 0 : 1;
                pColl.Docs[index] = changed;
                return 1;
            });
            reply.InsertAt(1, new BsonElement("nModified", modified));
            if (upserted.Count > 0)
                reply.InsertAt(2, new BsonElement("upserted", upserted));
            return reply;
        }

        private static BsonDocument Delete(Collection pColl, BsonDocument pCommand)
        {
            return Write(pCommand, "deletes", (delete, i) =>
            {
                var query = delete["q"].AsBsonDocument;
                // Only the first match is removed even when the delete's limit is 0, where MongoDB
                // removes every match.
                int index = pColl.Docs.FindIndex(d => Matches(d, query));
                if (index >= 0)
                    pColl.Docs.RemoveAt(index);
                return index >= 0 ? 1 : 0;
            });
        }

        private static BsonDocument Add(Collection pColl, BsonDocument pDoc)
        {
            if (!pDoc.Contains("_id"))
                pDoc.InsertAt(0, new BsonElement("_id", ObjectId.GenerateNewId()));
            CheckUnique(pColl, pDoc, null);
            pColl.Docs.Add(pDoc);
            return pDoc;
        }

        private static void CheckUnique(Collection pColl, BsonDocument pDoc, BsonDocument pReplaced)
        {
            if (pColl.Docs.Any(d => !ReferenceEquals(d, pReplaced) && d["_id"].Equals(pDoc["_id"])))
                throw new MongoError(11000, "E11000 duplicate key error collection: " + pColl.Ns + " index: _id_ dup key: " + new BsonDocument("_id", pDoc["_id"]).ToJson());
        }

        private static BsonDocument Seed(BsonDocument pQuery)
        {
            return new BsonDocument(pQuery.Where(e => !e.Name.StartsWith("$") && !(e.Value is BsonRegularExpression)));
        }

        private static BsonDocument Replace(BsonDocument pDoc, BsonDocument pReplacement)
        {
            var replaced = new BsonDocument("_id", pReplacement.GetValue("_id", pDoc.GetValue("_id", ObjectId.GenerateNewId())));
            return replaced.AddRange(pReplacement.Where(e => e.Name != "_id"));
        }
        #endregion

        #region Queries
        private static bool IsOperators(BsonValue pValue)
        {
            var doc = pValue as BsonDocument;
            return doc != null && doc.ElementCount > 0 && doc.GetElement(0).Name.StartsWith("$");
        }

        private static BsonValue Value(BsonDocument pDoc, string pField)
        {
            // Field names are looked up literally, so a dotted path such as a.b finds nothing.
            // Arrays are not searched element by element as MongoDB does.
            return pDoc.GetValue(pField, BsonNull.Value);
        }

        private static bool Matches(BsonDocument pDoc, BsonDocument pFilter)
        {
            foreach (var e in pFilter)
            {
                if (e.Name == "$or" && !e.Value.AsBsonArray.Any(f => Matches(pDoc, f.AsBsonDocument))
                    || !e.Name.StartsWith("$") && !Test(Value(pDoc, e.Name), e.Value))
                    return false;
            }
            return true;
        }

        private static bool Test(BsonValue pValue, BsonValue pCondition)
        {
            // Every operator condition, $gt or $in as much as an unknown one, fails the command
            // with code 2, which MongoDB gives only for operators it does not support.
            if (IsOperators(pCondition))
                throw new MongoError(2, "unknown operator: " + pCondition.AsBsonDocument.GetElement(0).Name);
            var regex = pCondition as BsonRegularExpression;
            if (regex != null)
                return pValue.IsString && regex.ToRegex().IsMatch(pValue.AsString);
            return pValue.Equals(pCondition) || pValue.IsNumeric && pCondition.IsNumeric && pValue.ToDouble() == pCondition.ToDouble();
        }

        private static IEnumerable<BsonDocument> Sort(IEnumerable<BsonDocument> pDocs, BsonDocument pSort)
        {
            return pDocs.OrderBy(d => d, Comparer<BsonDocument>.Create((a, b) =>
            {
                foreach (var key in pSort)
                {
                    int c = Value(a, key.Name).CompareTo(Value(b, key.Name));
                    if (c != 0)
                        return key.Value.ToInt32() < 0 ? -c : c;
                }
                return 0;
            }));
        }

        private static BsonDocument Project(BsonDocument pDoc, BsonDocument pSpec)
        {
            var result = new BsonDocument();
            if (!pSpec.Contains("_id") && pDoc.Contains("_id"))
                result.Add("_id", pDoc["_id"]);
            // Only inclusion is applied: a spec such as { a: 0 } gives a document holding just
            // _id, where MongoDB returns every field but a.
            foreach (var e in pSpec.Where(s => s.Value.ToBoolean() && pDoc.Contains(s.Name)))
                result.Add(e.Name, pDoc[e.Name]);
            return result;
        }

        private static IEnumerable<BsonDocument> Group(IEnumerable<BsonDocument> pDocs, BsonDocument pSpec)
        {
            foreach (var group in pDocs.GroupBy(d => Eval(d, pSpec["_id"])))
            {
                var result = new BsonDocument("_id", group.Key);
                foreach (var e in pSpec.Where(s => s.Name != "_id"))
                {
                    var accumulator = e.Value.AsBsonDocument.GetElement(0);
                    if (accumulator.Name != "$sum")
                        throw new MongoError(15952, "unknown group operator: " + accumulator.Name);
                    var numbers = group.Select(d => Eval(d, accumulator.Value)).Where(v => v.IsNumeric).ToList();
                    // An all-Int32 sum past Int32.MaxValue throws OverflowException, which Run
                    // turns into an error reply, and Int64 values are summed as doubles. MongoDB
                    // widens such sums to a 64-bit integer.
                    result[e.Name] = numbers.All(v => v.IsInt32) ? (BsonValue)numbers.Sum(v => v.AsInt32) : numbers.Sum(v => v.ToDouble());
                }
                yield return result;
            }
        }

        private static BsonValue Eval(BsonDocument pDoc, BsonValue pExpression)
        {
            return pExpression.IsString && pExpression.AsString.StartsWith("$") ? Value(pDoc, pExpression.AsString.Substring(1)) : pExpression;
        }
        #endregion
    }
}
