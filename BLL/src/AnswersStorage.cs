/*
 * Stores each user's quiz answers in an Azure table. AddAnswer inserts a row, or overwrites the
 * existing row with the same PartitionKey and RowKey. GetAllAnswers reads back every row for one
 * user. Both methods work on a fresh context from GetContext.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.StorageClient;

namespace BLL
{
    public partial class AnswersStorage
    {
        private const string CONNECTION_STRING_SETTING_NAME = "DataConnectionString";
        private const string TABLE_NAME = "answersquiztable2";
        public const string QUE_NAME = "razor-question-queue-cloud-place1";

        public static void AddAnswer(tableanswers tableanswers)
        {
            var serviceContext = GetContext();

            //if we have the user - it means there is an update needed.
            var storedAnswer = (from e in serviceContext.CreateQuery<tableanswers>(TABLE_NAME)
                                where e.PartitionKey == tableanswers.PartitionKey && e.RowKey == tableanswers.RowKey
                                select e).FirstOrDefault();

            // No row has both keys yet, so the entity passed in is added as a new row.
            if (storedAnswer == null)
            {
                serviceContext.AddObject(TABLE_NAME, tableanswers);
                serviceContext.SaveChanges();
            }
            else
            {
                // Only these three fields are copied onto the stored row; its keys and other
                // properties keep their stored values.
                storedAnswer.iscorect = tableanswers.iscorect;
                storedAnswer.answerid = tableanswers.answerid;
                storedAnswer.questionid = tableanswers.questionid;

                serviceContext.UpdateObject(storedAnswer);
                serviceContext.SaveChanges();
            }
        }
        public static List<tableanswers> GetAllAnswers(string userID)
        {
            var serviceContext = GetContext();

            var answers = from answer in serviceContext.CreateQuery<tableanswers>(TABLE_NAME) where answer.userid == userID select answer;

            return answers.ToList();
        }
   }
}
