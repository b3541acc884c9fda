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
    public class MongoServer : IDisposable
    {
        private class Collection
        {
            public string Ns;
            public List<BsonDocument> Docs = new List<BsonDocument>();
            public List<BsonDocument> Indexes = new List<BsonDocument> { new BsonDocument { { "v", 2 }, { "key", new BsonDocument("_id", 1) }, { "name", "_id_" } } };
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
        private readonly Dictionary<long, Queue<BsonDocument>> cursors = new Dictionary<long, Queue<BsonDocument>>();
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private TcpListener listener;
        private long nextCursorId;
        private int nextConnectionId, nextRequestId;

        public int Port { get; private set; }

        #region Connections
        public void Start(int pPort = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, pPort);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener?.Stop();
            lock (clients)
            {
                clients.ForEach(c => c.Close());
                clients.Clear();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    client.NoDelay = true;
                    lock (clients)
                        clients.Add(client);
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
                    if (!ReadFull(stream, body) || opCode != 2013 && opCode != 2004)
                        break;
                    var reply = opCode == 2013 ? HandleMsg(body, pConnectionId) : HandleQuery(body, pConnectionId);
                    if (reply == null)
                        continue;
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
                lock (clients)
                    clients.Remove(pClient);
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
            int flags = BitConverter.ToInt32(pBody, 0), pos = 4, end = pBody.Length - ((flags & 1) != 0 ? 4 : 0);
            BsonDocument command = null;
            var sequences = new List<BsonElement>();
            while (pos < end)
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
            var reply = Run(command.GetValue("$db", "admin").AsString, command, pConnectionId);
            return (flags & 2) != 0 ? null : Prefixed(reply, 5);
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
                        case "ismaster":
                            return Ok(new BsonDocument
                            {
                                { "helloOk", true }, { "ismaster", true }, { "isWritablePrimary", true },
                                { "maxBsonObjectSize", 16 * 1024 * 1024 }, { "maxMessageSizeBytes", 48000000 }, { "maxWriteBatchSize", 100000 },
                                { "localTime", DateTime.UtcNow }, { "logicalSessionTimeoutMinutes", 30 }, { "connectionId", pConnectionId },
                                { "minWireVersion", 0 }, { "maxWireVersion", 21 }, { "readOnly", false }
                            });
                        case "buildInfo":
                        case "buildinfo":
                            return Ok(new BsonDocument { { "version", "7.0.0" }, { "versionArray", new BsonArray { 7, 0, 0, 0 } } });
                        case "find":
                            var found = Select(ns, pCommand.GetValue("filter", new BsonDocument()).AsBsonDocument, pCommand);
                            if (pCommand.Contains("projection"))
                                found = found.Select(d => Project(d, pCommand["projection"].AsBsonDocument));
                            bool single = pCommand.GetValue("singleBatch", false).ToBoolean() || pCommand.GetValue("limit", 0).ToInt32() < 0;
                            return CursorReply(ns, found, single ? int.MaxValue : pCommand.GetValue("batchSize", 101).ToInt32());
                        case "aggregate":
                            return CursorReply(ns, Aggregate(ns, pCommand["pipeline"].AsBsonArray), pCommand["cursor"].AsBsonDocument.GetValue("batchSize", 101).ToInt32());
                        case "count":
                            return Ok(new BsonDocument("n", Select(ns, pCommand.GetValue("query", new BsonDocument()).AsBsonDocument, pCommand).Count()));
                        case "getMore":
                            Queue<BsonDocument> rest;
                            if (!cursors.TryGetValue(pCommand[0].ToInt64(), out rest))
                                throw new MongoError(43, "cursor id " + pCommand[0] + " not found");
                            return Batch(pDb + "." + pCommand["collection"], rest, pCommand[0].ToInt64(), pCommand.GetValue("batchSize", int.MaxValue).ToInt32(), "nextBatch");
                        case "killCursors":
                            foreach (var id in pCommand["cursors"].AsBsonArray)
                                cursors.Remove(id.ToInt64());
                            return Ok(new BsonDocument("cursorsKilled", pCommand["cursors"]));
                        case "insert":
                            return Insert(Coll(ns, true), pCommand);
                        case "update":
                            return Update(Coll(ns, true), pCommand);
                        case "delete":
                            return Delete(Coll(ns, true), pCommand);
                        case "createIndexes":
                            var coll = Coll(ns, true);
                            int before = coll.Indexes.Count;
                            foreach (BsonDocument index in pCommand["indexes"].AsBsonArray)
                            {
                                if (!coll.Indexes.Any(i => i["name"].Equals(index["name"])))
                                    coll.Indexes.Add(index);
                            }
                            return Ok(new BsonDocument { { "createdCollectionAutomatically", false }, { "numIndexesBefore", before }, { "numIndexesAfter", coll.Indexes.Count } });
                        case "listIndexes":
                            if (Coll(ns, false) == null)
                                throw new MongoError(26, "ns does not exist: " + ns);
                            return CursorReply(ns, Coll(ns, false).Indexes, int.MaxValue);
                        case "drop":
                            collections.Remove(ns);
                            return Ok(new BsonDocument("ns", ns));
                        case "ping":
                        case "endSessions":
                        case "getLastError":
                            return Ok(new BsonDocument());
                        default:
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
            int limit = Math.Abs(pOptions.GetValue("limit", 0).ToInt32());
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
                    case "$sort": docs = Sort(docs, arg.AsBsonDocument); break;
                    case "$skip": docs = docs.Skip(arg.ToInt32()); break;
                    case "$limit": docs = docs.Take(arg.ToInt32()); break;
                    case "$project": docs = docs.Select(d => Project(d, arg.AsBsonDocument)); break;
                    case "$group": docs = Group(docs, arg.AsBsonDocument); break;
                    case "$count":
                        int n = docs.Count();
                        docs = n == 0 ? new BsonDocument[0] : new[] { new BsonDocument(arg.AsString, n) };
                        break;
                    default: throw new MongoError(40324, "Unrecognized pipeline stage name: " + stage.GetElement(0).Name);
                }
            }
            return docs;
        }

        private BsonDocument CursorReply(string pNs, IEnumerable<BsonDocument> pDocs, int pBatchSize)
        {
            return Batch(pNs, new Queue<BsonDocument>(pDocs), ++nextCursorId, pBatchSize, "firstBatch");
        }

        private BsonDocument Batch(string pNs, Queue<BsonDocument> pRest, long pId, int pBatchSize, string pKey)
        {
            var batch = new BsonArray();
            while (batch.Count < pBatchSize && pRest.Count > 0)
                batch.Add(pRest.Dequeue());
            cursors.Remove(pId);
            if (pRest.Count > 0)
                cursors[pId] = pRest;
            else
                pId = 0;
            return Ok(new BsonDocument("cursor", new BsonDocument { { pKey, batch }, { "id", pId }, { "ns", pNs } }));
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
                var targets = pColl.Docs.Where(d => Matches(d, query)).Take(update.GetValue("multi", false).ToBoolean() ? int.MaxValue : 1).ToList();
                if (targets.Count == 0 && update.GetValue("upsert", false).ToBoolean())
                {
                    var doc = Add(pColl, Apply(Seed(new BsonDocument(), query), update["u"].AsBsonDocument, true));
                    upserted.Add(new BsonDocument { { "index", i }, { "_id", doc["_id"] } });
                    return 1;
                }
                foreach (var doc in targets)
                {
                    var changed = Apply(doc, update["u"].AsBsonDocument, false);
                    CheckUnique(pColl, changed, doc);
                    pColl.Docs[pColl.Docs.FindIndex(d => ReferenceEquals(d, doc))] = changed;
                    modified += changed.Equals(doc) ? 0 : 1;
                }
                return targets.Count;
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
                if (delete.GetValue("limit", 0).ToInt32() == 0)
                    return pColl.Docs.RemoveAll(d => Matches(d, query));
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
            foreach (var index in pColl.Indexes.Where(i => i["name"].AsString == "_id_" || i.GetValue("unique", false).ToBoolean()))
            {
                var keys = index["key"].AsBsonDocument;
                Func<BsonDocument, BsonDocument> keyOf = d => new BsonDocument(keys.Select(k => new BsonElement(k.Name, Values(d, k.Name).FirstOrDefault() ?? BsonNull.Value)));
                var key = keyOf(pDoc);
                if (pColl.Docs.Any(d => !ReferenceEquals(d, pReplaced) && keyOf(d).Equals(key)))
                    throw new MongoError(11000, "E11000 duplicate key error collection: " + pColl.Ns + " index: " + index["name"] + " dup key: " + key.ToJson());
            }
        }

        private static BsonDocument Seed(BsonDocument pSeed, BsonDocument pQuery)
        {
            foreach (var e in pQuery)
            {
                if (e.Name == "$and")
                {
                    foreach (BsonDocument part in e.Value.AsBsonArray)
                        Seed(pSeed, part);
                }
                else if (!e.Name.StartsWith("$") && !(e.Value is BsonRegularExpression) && !IsOperators(e.Value))
                    SetPath(pSeed, e.Name, e.Value);
                else if (IsOperators(e.Value) && e.Value.AsBsonDocument.Contains("$eq"))
                    SetPath(pSeed, e.Name, e.Value["$eq"]);
            }
            return pSeed;
        }

        private static BsonDocument Apply(BsonDocument pDoc, BsonDocument pUpdate, bool pInsert)
        {
            if (!IsOperators(pUpdate))
            {
                var replaced = new BsonDocument("_id", pUpdate.GetValue("_id", pDoc.GetValue("_id", ObjectId.GenerateNewId())));
                return replaced.AddRange(pUpdate.Where(e => e.Name != "_id"));
            }
            var doc = pDoc.DeepClone().AsBsonDocument;
            foreach (var op in pUpdate)
            {
                foreach (var e in op.Value.AsBsonDocument)
                {
                    var current = Values(doc, e.Name).FirstOrDefault();
                    if (op.Name == "$set" || op.Name == "$setOnInsert" && pInsert)
                        SetPath(doc, e.Name, e.Value);
                    else if (op.Name == "$unset")
                        (Values(doc, e.Name.Contains('.') ? e.Name.Substring(0, e.Name.LastIndexOf('.')) : "").FirstOrDefault() as BsonDocument ?? doc).Remove(e.Name.Substring(e.Name.LastIndexOf('.') + 1));
                    else if (op.Name == "$inc")
                        SetPath(doc, e.Name, current == null ? e.Value
                            : current.IsDouble || e.Value.IsDouble ? current.ToDouble() + e.Value.ToDouble()
                            : current.IsInt32 && e.Value.IsInt32 ? (BsonValue)(current.AsInt32 + e.Value.AsInt32) : current.ToInt64() + e.Value.ToInt64());
                    else if (op.Name != "$setOnInsert")
                        throw new MongoError(9, "Unknown modifier: " + op.Name);
                }
            }
            return doc;
        }

        private static void SetPath(BsonDocument pDoc, string pPath, BsonValue pValue)
        {
            var parts = pPath.Split('.');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (!(pDoc.GetValue(parts[i], null) is BsonDocument))
                    pDoc[parts[i]] = new BsonDocument();
                pDoc = pDoc[parts[i]].AsBsonDocument;
            }
            pDoc[parts[parts.Length - 1]] = pValue;
        }
        #endregion

        #region Queries
        private static bool IsOperators(BsonValue pValue)
        {
            var doc = pValue as BsonDocument;
            return doc != null && doc.ElementCount > 0 && doc.GetElement(0).Name.StartsWith("$");
        }

        private static List<BsonValue> Values(BsonValue pValue, string pPath)
        {
            var result = new List<BsonValue>();
            Collect(pValue, pPath == "" ? new string[0] : pPath.Split('.'), 0, result);
            return result;
        }

        private static void Collect(BsonValue pValue, string[] pParts, int pIndex, List<BsonValue> pResult)
        {
            BsonValue child;
            if (pIndex == pParts.Length)
                pResult.Add(pValue);
            else if (pValue is BsonDocument && pValue.AsBsonDocument.TryGetValue(pParts[pIndex], out child))
                Collect(child, pParts, pIndex + 1, pResult);
            else if (pValue is BsonArray)
            {
                foreach (var item in pValue.AsBsonArray.OfType<BsonDocument>())
                    Collect(item, pParts, pIndex, pResult);
            }
        }

        private static bool Matches(BsonDocument pDoc, BsonDocument pFilter)
        {
            foreach (var e in pFilter)
            {
                if (e.Name == "$and" && !e.Value.AsBsonArray.All(f => Matches(pDoc, f.AsBsonDocument))
                    || e.Name == "$or" && !e.Value.AsBsonArray.Any(f => Matches(pDoc, f.AsBsonDocument))
                    || !e.Name.StartsWith("$") && !Test(Values(pDoc, e.Name), e.Value))
                    return false;
            }
            return true;
        }

        private static bool Test(List<BsonValue> pValues, BsonValue pCondition)
        {
            if (!IsOperators(pCondition))
                return Test(pValues, new BsonDocument(pCondition is BsonRegularExpression ? "$regex" : "$eq", pCondition));
            var ops = pCondition.AsBsonDocument;
            foreach (var op in ops)
            {
                var x = op.Value;
                bool ok;
                switch (op.Name)
                {
                    case "$eq": ok = Any(pValues, v => Equal(v, x)); break;
                    case "$ne": ok = !Any(pValues, v => Equal(v, x)); break;
                    case "$in": ok = x.AsBsonArray.Any(y => Test(pValues, y)); break;
                    case "$nin": ok = !x.AsBsonArray.Any(y => Test(pValues, y)); break;
                    case "$gt": ok = Any(pValues, v => Compare(v, x) > 0); break;
                    case "$gte": ok = Any(pValues, v => Compare(v, x) >= 0); break;
                    case "$lt": ok = Any(pValues, v => Compare(v, x) < 0); break;
                    case "$lte": ok = Any(pValues, v => Compare(v, x) <= 0); break;
                    case "$exists": ok = pValues.Count > 0 == x.ToBoolean(); break;
                    case "$not": ok = !Test(pValues, x); break;
                    case "$options": ok = true; break;
                    case "$regex":
                        var regex = x as BsonRegularExpression;
                        regex = new BsonRegularExpression(regex != null ? regex.Pattern : x.AsString, ops.GetValue("$options", regex != null ? regex.Options : "").AsString);
                        ok = Any(pValues, v => v.IsString && regex.ToRegex().IsMatch(v.AsString));
                        break;
                    default: throw new MongoError(2, "unknown operator: " + op.Name);
                }
                if (!ok)
                    return false;
            }
            return true;
        }

        private static bool Any(List<BsonValue> pValues, Func<BsonValue, bool> pTest)
        {
            return (pValues.Count == 0 ? new List<BsonValue> { BsonNull.Value } : pValues).Any(v => pTest(v) || v is BsonArray && v.AsBsonArray.Any(pTest));
        }

        private static bool Equal(BsonValue pA, BsonValue pB)
        {
            return pA.Equals(pB) || pA.IsNumeric && pB.IsNumeric && pA.ToDouble() == pB.ToDouble();
        }

        private static int? Compare(BsonValue pA, BsonValue pB)
        {
            return pA.IsNumeric && pB.IsNumeric || pA.BsonType == pB.BsonType ? pA.CompareTo(pB) : (int?)null;
        }

        private static IEnumerable<BsonDocument> Sort(IEnumerable<BsonDocument> pDocs, BsonDocument pSort)
        {
            var keys = pSort.Where(s => s.Value.IsNumeric).ToList();
            return pDocs.OrderBy(d => d, Comparer<BsonDocument>.Create((a, b) =>
            {
                foreach (var key in keys)
                {
                    int c = (Values(a, key.Name).FirstOrDefault() ?? BsonNull.Value).CompareTo(Values(b, key.Name).FirstOrDefault() ?? BsonNull.Value);
                    if (c != 0)
                        return key.Value.ToInt32() < 0 ? -c : c;
                }
                return 0;
            }));
        }

        private static BsonValue Eval(BsonDocument pDoc, BsonValue pExpression)
        {
            if (pExpression.IsString && pExpression.AsString.StartsWith("$"))
                return Values(pDoc, pExpression.AsString.Substring(1)).FirstOrDefault();
            if (IsOperators(pExpression))
                throw new MongoError(168, "unsupported expression: " + pExpression.ToJson());
            if (pExpression is BsonDocument)
                return new BsonDocument(pExpression.AsBsonDocument.Select(e => new BsonElement(e.Name, Eval(pDoc, e.Value) ?? BsonNull.Value)));
            return pExpression;
        }

        private static BsonDocument Project(BsonDocument pDoc, BsonDocument pSpec)
        {
            Func<BsonValue, bool> excluded = v => (v.IsNumeric || v.IsBoolean) && !v.ToBoolean();
            if (!pSpec.Any(e => e.Name != "_id" && !excluded(e.Value)))
            {
                var rest = pDoc.DeepClone().AsBsonDocument;
                pSpec.Where(e => excluded(e.Value)).ToList().ForEach(e => rest.Remove(e.Name));
                return rest;
            }
            var result = new BsonDocument();
            if (!pSpec.Contains("_id") && pDoc.Contains("_id"))
                result.Add("_id", pDoc["_id"]);
            foreach (var e in pSpec.Where(s => !excluded(s.Value)))
            {
                var value = e.Value.IsNumeric || e.Value.IsBoolean ? Values(pDoc, e.Name).FirstOrDefault() : Eval(pDoc, e.Value);
                if (value != null)
                    SetPath(result, e.Name, value);
            }
            return result;
        }

        private static IEnumerable<BsonDocument> Group(IEnumerable<BsonDocument> pDocs, BsonDocument pSpec)
        {
            foreach (var group in pDocs.GroupBy(d => Eval(d, pSpec["_id"]) ?? BsonNull.Value))
            {
                var result = new BsonDocument("_id", group.Key);
                foreach (var e in pSpec.Where(s => s.Name != "_id"))
                {
                    var accumulator = e.Value.AsBsonDocument.GetElement(0);
                    if (accumulator.Name != "$sum")
                        throw new MongoError(15952, "unknown group operator: " + accumulator.Name);
                    var numbers = group.Select(d => Eval(d, accumulator.Value)).Where(v => v != null && v.IsNumeric).ToList();
                    result[e.Name] = numbers.All(v => v.IsInt32) ? (BsonValue)numbers.Sum(v => v.AsInt32) : numbers.Sum(v => v.ToDouble());
                }
                yield return result;
            }
        }
        #endregion
    }
}
