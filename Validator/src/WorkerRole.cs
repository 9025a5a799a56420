/*
 * Polls a storage queue for submitted answers, checks each answer against its question, and stores
 * the result with the user ID as an answer record, looping without end.
 */
using System;
using System.Net;
using System.Threading;
using BLL;
using Microsoft.WindowsAzure.ServiceRuntime;
using Microsoft.WindowsAzure.StorageClient;

namespace Validator
{
    public class WorkerRole : RoleEntryPoint
    {
        public override void Run()
        {
            while (true)
            {
                CloudQueue queue = QuestionManager.GetQue();
                CloudQueueMessage msg = queue.GetMessage();
                // A null message means the queue is empty, so the loop sleeps 100 seconds before
                // polling again.
                if (msg != null)
                {
                    string messageText = msg.AsString;
                    AnswerToQue answer = AnswerToQue.DeSerialize(messageText);
                    QuestionManager qm = new QuestionManager();
                    bool isValid = qm.IsValid(answer.QuestionID, answer.AnswerID);
                    tableanswers table = new tableanswers()
                                              {
                                                  answerid = answer.AnswerID,
                                                  questionid = answer.QuestionID,
                                                  iscorect = isValid,
                                                  userid = answer.UserID
                                              };
                    AnswersStorage.AddAnswer(table);
                    // Deleting only after the record is stored means a failure before this point
                    // leaves the message on the queue, so it can be received again.
                    queue.DeleteMessage(msg);
                }
                else Thread.Sleep(TimeSpan.FromSeconds(100));
            }
        }

        public override bool OnStart()
        {
            // Sets the outbound connection limit before the base startup runs.
            ServicePointManager.DefaultConnectionLimit = 12;
            return base.OnStart();
        }
    }
}
