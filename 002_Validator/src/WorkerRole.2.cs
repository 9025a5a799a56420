using System;
using System.Linq;
using System.Net;
using System.Threading;
using Microsoft.WindowsAzure.ServiceRuntime;
using Microsoft.WindowsAzure.StorageClient;
using BLL;

namespace Validator
{
    public class WorkerRole : RoleEntryPoint
    {
        public override void Run()
        {
            // Runs for the life of the role instance; returning from Run would recycle the role.
            while (true)
            {
                CloudQueue queue = QuestionManager.GetQue();
                // Returns null when the queue is empty, which triggers the 100 second wait below.
                CloudQueueMessage msg = queue.GetMessage();
                if (msg != null)
                {
                    // Parse the message retrieved from the queue.
                    string messageText = msg.AsString;
                    AnswerToQue mess = AnswerToQue.DeSerialize(messageText);

                    QuestionManager qm = new QuestionManager();
                    bool v = qm.IsValid(mess.QuestionID, mess.AnswerID);
                    // Records the answer with its user and whether it is correct for its question.
                    tableanswers answer = new tableanswers { answerid = mess.AnswerID, questionid = mess.QuestionID, iscorect = v, userid = mess.UserID };

                    // The answer is stored before the message is deleted, so a failure here leaves
                    // the message on the queue to reappear after its visibility timeout; a retried
                    // message can therefore store the same answer twice.
                    AnswersStorage.AddAnswer(answer);

                    // Remove the message from the queue.
                    queue.DeleteMessage(msg);
                }
                else
                    Thread.Sleep(TimeSpan.FromSeconds(100));
            }
        }

        public override bool OnStart()
        {
            // Set the maximum number of concurrent connections 
            ServicePointManager.DefaultConnectionLimit = 12;

            // For information on handling configuration changes
            // see the MSDN topic at http://go.microsoft.com/fwlink/?LinkId=166357.

            return base.OnStart();
        }
    }
}
