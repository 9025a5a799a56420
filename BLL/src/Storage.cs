/*
 * Opens the storage account named in appSettings and, from it, the answers table context and the
 * answers queue. The table or queue is created on each call when it does not exist.
 */
using System.Configuration;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.StorageClient;

namespace BLL
{
    public partial class AnswersStorage
    {
        internal static CloudStorageAccount GetAccount()
        {
            return CloudStorageAccount.Parse(ConfigurationManager.AppSettings[CONNECTION_STRING_SETTING_NAME]);
        }

        private static TableServiceContext GetContext()
        {
            var client = GetAccount().CreateCloudTableClient();
            // This check runs on every call, so a fresh account needs no separate setup step.
            client.CreateTableIfNotExist(TABLE_NAME);
            return client.GetDataServiceContext();
        }
    }

    public partial class QuestionManager
    {
        public static CloudQueue GetQue()
        {
            var que = AnswersStorage.GetAccount().CreateCloudQueueClient().GetQueueReference(AnswersStorage.QUE_NAME);
            que.CreateIfNotExist();
            return que;
        }
    }
}
