// Replacement for the Azure SDK 1.x storage client: the members this project calls, handing on to the
// served packages Microsoft.Azure.Storage.Queue (queues) and Microsoft.Azure.Cosmos.Table (tables).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.WindowsAzure.StorageClient;
using Queue = Microsoft.Azure.Storage.Queue;
using Table = Microsoft.Azure.Cosmos.Table;

namespace Microsoft.WindowsAzure
{
    public class CloudStorageAccount
    {
        private string connectionString;

        /// <summary>
        /// Unlike the SDK's Parse, which rejects a malformed string at once, this only stores it,
        /// so a bad string fails later, when a client is created.
        /// </summary>
        public static CloudStorageAccount Parse(string connectionString)
        {
            return new CloudStorageAccount { connectionString = connectionString };
        }

        public CloudQueueClient CreateCloudQueueClient()
        {
            return new CloudQueueClient(Queue.QueueAccountExtensions.CreateCloudQueueClient(Azure.Storage.CloudStorageAccount.Parse(connectionString)));
        }

        public CloudTableClient CreateCloudTableClient()
        {
            return new CloudTableClient(Table.CloudStorageAccountExtensions.CreateCloudTableClient(Table.CloudStorageAccount.Parse(connectionString)));
        }
    }
}

namespace Microsoft.WindowsAzure.StorageClient
{
    using Microsoft.Azure.Cosmos.Table;

    public class CloudQueueClient
    {
        private readonly Queue.CloudQueueClient client;

        internal CloudQueueClient(Queue.CloudQueueClient client)
        {
            this.client = client;
        }

        public CloudQueue GetQueueReference(string queueName)
        {
            return new CloudQueue(client.GetQueueReference(queueName));
        }
    }

    public class CloudQueue
    {
        private readonly Queue.CloudQueue queue;

        internal CloudQueue(Queue.CloudQueue queue)
        {
            this.queue = queue;
        }

        public bool CreateIfNotExist() => queue.CreateIfNotExists();
        public void AddMessage(CloudQueueMessage message) => queue.AddMessage(message.Message);
        public void DeleteMessage(CloudQueueMessage message) => queue.DeleteMessage(message.Message);

        // Null when the queue is empty.
        public CloudQueueMessage GetMessage()
        {
            var message = queue.GetMessage();
            return message == null ? null : new CloudQueueMessage(message);
        }
    }

    public class CloudQueueMessage
    {
        internal readonly Queue.CloudQueueMessage Message;

        public CloudQueueMessage(string content) : this(new Queue.CloudQueueMessage(content))
        {
        }

        internal CloudQueueMessage(Queue.CloudQueueMessage message)
        {
            Message = message;
        }

        public string AsString => Message.AsString;
    }

    public class CloudTableClient
    {
        private readonly Table.CloudTableClient client;

        internal CloudTableClient(Table.CloudTableClient client)
        {
            this.client = client;
        }

        public bool CreateTableIfNotExist(string tableName) => client.GetTableReference(tableName).CreateIfNotExists();
        public TableServiceContext GetDataServiceContext() => new TableServiceContext(client);
    }

    // Nothing is written before SaveChanges. An updated entity goes back to the table of this context's
    // last query, which is where it was read.
    public class TableServiceContext
    {
        private readonly Table.CloudTableClient client;
        private readonly List<Action> changes = new List<Action>();
        private string queriedTable;

        internal TableServiceContext(Table.CloudTableClient client)
        {
            this.client = client;
        }

        public IQueryable<T> CreateQuery<T>(string entitySetName) where T : ITableEntity, new()
        {
            queriedTable = entitySetName;
            return client.GetTableReference(entitySetName).CreateQuery<T>();
        }

        public void AddObject(string entitySetName, object entity) => Change(entitySetName, TableOperation.Insert((ITableEntity)entity));
        /// <summary>
        /// Replace overwrites the whole stored entity and needs its ETag, while the SDK's context
        /// sends a merge by default and knows each tracked entity's own table.
        /// </summary>
        public void UpdateObject(object entity) => Change(queriedTable, TableOperation.Replace((ITableEntity)entity));

        private void Change(string table, TableOperation operation)
        {
            changes.Add(() => client.GetTableReference(table).Execute(operation));
        }

        public void SaveChanges()
        {
            changes.ForEach(change => change());
            changes.Clear();
        }
    }

    // PartitionKey and RowKey are virtual so that an entity may compute them.
    public abstract class TableServiceEntity : ITableEntity
    {
        public virtual string PartitionKey { get; set; }
        public virtual string RowKey { get; set; }
        public DateTimeOffset Timestamp { get; set; }
        public string ETag { get; set; }

        public void ReadEntity(IDictionary<string, EntityProperty> properties, OperationContext operationContext)
        {
            TableEntity.ReadUserObject(this, properties, operationContext);
        }

        public IDictionary<string, EntityProperty> WriteEntity(OperationContext operationContext)
        {
            return TableEntity.WriteUserObject(this, operationContext);
        }
    }
}
