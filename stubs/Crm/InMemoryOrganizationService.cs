// Stand-in for the Dynamics 365 server (no server here): an in-memory IOrganizationService shared by every client of the process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Microsoft.Crm.Sdk.Messages;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Messages;
using Microsoft.Xrm.Sdk.Query;

namespace Microsoft.Xrm.Tooling.Connector
{
    internal class InMemoryOrganizationService : IOrganizationService
    {
        private static readonly Dictionary<string, Dictionary<Guid, Dictionary<string, object>>> tables = new Dictionary<string, Dictionary<Guid, Dictionary<string, object>>>();
        private static readonly Dictionary<string, int> insertedOptions = new Dictionary<string, int>();
        private static Dictionary<string, Type> earlyBound;
        private static int scannedAssemblies;
        private static readonly object sync = new object();
        internal bool Disposed;

        public Guid Create(Entity entity)
        {
            ThrowIfDisposed();
            lock (sync)
            {
                var id = entity.Id != Guid.Empty ? entity.Id : entity.GetAttributeValue<Guid?>(entity.LogicalName + "id") ?? Guid.NewGuid();
                var record = new Dictionary<string, object>();
                Table(entity.LogicalName)[id] = record;
                Merge(record, entity);
                record[entity.LogicalName + "id"] = id;
                return id;
            }
        }

        public Entity Retrieve(string entityName, Guid id, ColumnSet columnSet)
        {
            ThrowIfDisposed();
            lock (sync)
            {
                return ToEntity(entityName, id, Find(entityName, id), columnSet);
            }
        }

        public void Update(Entity entity)
        {
            ThrowIfDisposed();
            lock (sync)
            {
                var id = entity.Id != Guid.Empty ? entity.Id : entity.GetAttributeValue<Guid>(entity.LogicalName + "id");
                Merge(Find(entity.LogicalName, id), entity);
            }
        }

        public void Delete(string entityName, Guid id)
        {
            ThrowIfDisposed();
            lock (sync)
            {
                Find(entityName, id);
                Table(entityName).Remove(id);
            }
        }

        public EntityCollection RetrieveMultiple(QueryBase query)
        {
            ThrowIfDisposed();
            var expression = query as QueryExpression;
            if (expression == null)
            {
                // Only QueryExpression is handled; the real service also accepts FetchExpression
                // and QueryByAttribute.
                throw new NotSupportedException(query.GetType().Name);
            }
            lock (sync)
            {
                // Every match is returned at once, without the 5000-record page limit the real
                // service applies.
                var entities = Table(expression.EntityName)
                    .Where(r => Matches(r.Value, expression.Criteria))
                    .Select(r => ToEntity(expression.EntityName, r.Key, r.Value, expression.ColumnSet));
                return new EntityCollection(entities.ToList()) { EntityName = expression.EntityName };
            }
        }

        public OrganizationResponse Execute(OrganizationRequest request)
        {
            ThrowIfDisposed();
            lock (sync)
            {
                var assign = request as AssignRequest;
                if (assign != null)
                {
                    Find(assign.Target.LogicalName, assign.Target.Id)["ownerid"] = Copy(assign.Assignee);
                    return new AssignResponse();
                }
                var insertOption = request as InsertOptionValueRequest;
                if (insertOption != null)
                {
                    var key = insertOption.EntityLogicalName + "." + insertOption.AttributeLogicalName;
                    int last;
                    if (!insertedOptions.TryGetValue(key, out last))
                    {
                        last = Table(insertOption.EntityLogicalName).Values
                            .Select(r => r.ContainsKey(insertOption.AttributeLogicalName) ? r[insertOption.AttributeLogicalName] : null)
                            .SelectMany(v => v is OptionSetValueCollection ? (IEnumerable<OptionSetValue>)v : new[] { v as OptionSetValue })
                            .Where(o => o != null)
                            .Select(o => o.Value)
                            .DefaultIfEmpty(99999999)
                            .Max();
                    }
                    insertedOptions[key] = insertOption.Value ?? last + 1;
                    var response = new InsertOptionValueResponse();
                    response.Results["NewOptionValue"] = insertedOptions[key];
                    return response;
                }
                // Only Assign and InsertOptionValue are handled here; the real service runs many
                // more request types.
                throw new NotSupportedException(request.RequestName);
            }
        }

        public void Associate(string entityName, Guid entityId, Relationship relationship, EntityReferenceCollection relatedEntities)
        {
            // Association is not supported in this stub, unlike the real service, which links the
            // records.
            throw new NotSupportedException();
        }

        public void Disassociate(string entityName, Guid entityId, Relationship relationship, EntityReferenceCollection relatedEntities)
        {
            throw new NotSupportedException();
        }

        private void ThrowIfDisposed()
        {
            if (Disposed)
            {
                throw new ObjectDisposedException("CrmServiceClient");
            }
        }

        private static Dictionary<Guid, Dictionary<string, object>> Table(string entityName)
        {
            Dictionary<Guid, Dictionary<string, object>> table;
            if (!tables.TryGetValue(entityName, out table))
            {
                tables[entityName] = table = new Dictionary<Guid, Dictionary<string, object>>();
            }
            return table;
        }

        private static Dictionary<string, object> Find(string entityName, Guid id)
        {
            Dictionary<string, object> record;
            if (!Table(entityName).TryGetValue(id, out record))
            {
                var message = entityName + " With Id = " + id + " Does Not Exist";
                throw new FaultException<OrganizationServiceFault>(new OrganizationServiceFault { Message = message }, message);
            }
            return record;
        }

        private static void Merge(Dictionary<string, object> record, Entity entity)
        {
            foreach (var attribute in entity.Attributes)
            {
                if (attribute.Key == entity.LogicalName + "id")
                {
                    continue;
                }
                if (attribute.Value == null)
                {
                    record.Remove(attribute.Key);
                }
                else
                {
                    record[attribute.Key] = Copy(attribute.Value);
                }
            }
            if (record.ContainsKey("firstname") || record.ContainsKey("lastname"))
            {
                record["fullname"] = (Text(record, "firstname") + " " + Text(record, "lastname")).Trim();
            }
        }

        private static string Text(Dictionary<string, object> record, string attribute)
        {
            object value;
            return record.TryGetValue(attribute, out value) ? value as string : null;
        }

        private static object Copy(object value)
        {
            var reference = value as EntityReference;
            if (reference != null)
            {
                return new EntityReference(reference.LogicalName, reference.Id);
            }
            var option = value as OptionSetValue;
            if (option != null)
            {
                return new OptionSetValue(option.Value);
            }
            var options = value as OptionSetValueCollection;
            if (options != null)
            {
                return new OptionSetValueCollection(options.Select(o => new OptionSetValue(o.Value)).ToList());
            }
            return value;
        }

        private static bool Matches(Dictionary<string, object> record, FilterExpression filter)
        {
            if (filter == null)
            {
                return true;
            }
            // Conditions are always ANDed, and nested filters and the Or operator are ignored,
            // unlike the real service.
            return filter.Conditions.All(c => Matches(record, c));
        }

        private static bool Matches(Dictionary<string, object> record, ConditionExpression condition)
        {
            // Only Equal is supported; the real service accepts many more operators.
            if (condition.Operator != ConditionOperator.Equal)
            {
                throw new NotSupportedException(condition.Operator.ToString());
            }
            object value;
            record.TryGetValue(condition.AttributeName, out value);
            return string.Equals(Plain(value), Plain(condition.Values.FirstOrDefault()), StringComparison.OrdinalIgnoreCase);
        }

        private static string Plain(object value)
        {
            var reference = value as EntityReference;
            value = reference != null ? reference.Id : value;
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static Entity ToEntity(string entityName, Guid id, Dictionary<string, object> record, ColumnSet columnSet)
        {
            var type = EarlyBoundType(entityName);
            var entity = type != null ? (Entity)Activator.CreateInstance(type) : new Entity(entityName);
            entity.Id = id;
            foreach (var attribute in record)
            {
                if (columnSet == null || columnSet.AllColumns || columnSet.Columns.Contains(attribute.Key) || attribute.Key == entityName + "id")
                {
                    var value = Copy(attribute.Value);
                    var reference = value as EntityReference;
                    if (reference != null)
                    {
                        reference.Name = PrimaryName(reference);
                        if (reference.Name != null)
                        {
                            entity.FormattedValues[attribute.Key] = reference.Name;
                        }
                    }
                    entity[attribute.Key] = value;
                }
            }
            return entity;
        }

        private static string PrimaryName(EntityReference reference)
        {
            Dictionary<Guid, Dictionary<string, object>> table;
            Dictionary<string, object> record;
            if (!tables.TryGetValue(reference.LogicalName, out table) || !table.TryGetValue(reference.Id, out record))
            {
                return null;
            }
            return new[] { "fullname", "name", "new_name" }.Select(a => Text(record, a)).FirstOrDefault(n => n != null);
        }

        private static Type EarlyBoundType(string entityName)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (earlyBound == null || scannedAssemblies != assemblies.Length)
            {
                earlyBound = new Dictionary<string, Type>();
                scannedAssemblies = assemblies.Length;
                foreach (var assembly in assemblies.Where(a => a.GetReferencedAssemblies().Any(r => r.Name == "Microsoft.Xrm.Sdk")))
                {
                    Type[] types;
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(t => t != null).ToArray();
                    }
                    foreach (var type in types.Where(t => typeof(Entity).IsAssignableFrom(t) && !t.IsAbstract))
                    {
                        var field = type.GetField("EntityLogicalName", BindingFlags.Public | BindingFlags.Static);
                        if (field != null && field.IsLiteral && !earlyBound.ContainsKey((string)field.GetRawConstantValue()))
                        {
                            earlyBound[(string)field.GetRawConstantValue()] = type;
                        }
                    }
                }
            }
            Type found;
            return earlyBound.TryGetValue(entityName, out found) ? found : null;
        }
    }
}
