/*
 * xUnit tests of QuestionManager, AnswersStorage, the Validator worker and GetNameIdentifier
 * against a real SQL database and a real storage queue and table. The SQL rows are reseeded before
 * each test, and queue tests clear the queue first. Because tests share the database and the
 * queue, parallel runs are turned off.
 */
using System;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using BLL;
using DAL;
using Microsoft.IdentityModel.Claims;
using Validator;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Runs against the local servers that setup.sh starts. Question 3's right option is 31, question 7's
    // is 72; question 9 has no answer row.
    public class QuizTests
    {
        private readonly QuestionManager manager = new QuestionManager();
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own user id and never
        /// sees table rows written by other tests or earlier runs.
        /// </summary>
        private readonly string user = Guid.NewGuid().ToString("N");

        public QuizTests()
        {
            using (var ctx = new dbRazorQuizDataContext())
                ctx.ExecuteCommand(@"DELETE FROM ""Answers""; DELETE FROM ""Options""; DELETE FROM ""Questions"";
                    INSERT INTO ""Questions"" VALUES (3, 'Three'), (7, 'Seven'), (9, 'Nine');
                    INSERT INTO ""Options"" VALUES (31, 3, 'a'), (71, 7, 'b'), (72, 7, 'c');
                    INSERT INTO ""Answers"" VALUES (3, 31), (7, 72)");
        }

        // The queue as the storage package sees it, hidden messages included.
        private static Microsoft.Azure.Storage.Queue.CloudQueue RawQueue()
        {
            var queue = Microsoft.Azure.Storage.Queue.QueueAccountExtensions.CreateCloudQueueClient(
                Microsoft.Azure.Storage.CloudStorageAccount.DevelopmentStorageAccount).GetQueueReference(AnswersStorage.QUE_NAME);
            // FetchAttributes loads ApproximateMessageCount, which stays unset without it; each
            // call here reads the count afresh.
            queue.FetchAttributes();
            return queue;
        }

        [Fact]
        public void GetAquestionLoadsItsOptionsAndGivesNullForAnUnknownID()
        {
            var question = manager.GetAquestion(7);
            Assert.Equal("Seven", question.Text);
            Assert.Equal(new[] { 71, 72 }, question.Options.Select(o => o.OptionID).OrderBy(id => id));
            Assert.Null(manager.GetAquestion(5));
        }

        [Fact]
        public void GetNextQuestionTakesTheFollowingRow()
        {
            // No question 8 exists, yet 9 follows 7; after the last row the result is null.
            Assert.Equal(9, manager.GetNextQuestion(7).QuestionID);
            Assert.Null(manager.GetNextQuestion(9));
        }

        [Fact]
        public void IsValidChecksTheAnswerRow()
        {
            Assert.True(manager.IsValid(7, 72));
            Assert.False(manager.IsValid(7, 71));
            Assert.False(manager.IsValid(9, 91));
        }

        [Fact]
        public void SubmitAnswerQueuesItAsJson()
        {
            // GetQue creates the queue if needed, so Clear on the raw queue doesn't fail on a
            // missing one.
            var queue = QuestionManager.GetQue();
            RawQueue().Clear();
            manager.SubmitAnswer(7, 72, user);
            var message = queue.GetMessage();
            queue.DeleteMessage(message);
            var answer = AnswerToQue.DeSerialize(message.AsString);
            Assert.Equal(new object[] { user, 7, 72, 1 }, new object[] { answer.UserID, answer.QuestionID, answer.AnswerID, answer.QuizID });
        }

        [Fact]
        public void ValidatorStoresEachQueuedAnswerCheckedAndDeletesIt()
        {
            QuestionManager.GetQue();
            RawQueue().Clear();
            manager.SubmitAnswer(3, 31, user);
            manager.SubmitAnswer(7, 71, user);
            // The worker runs on a background thread so that it doesn't keep the test process
            // alive; it is never stopped.
            new Thread(new WorkerRole().Run) { IsBackground = true }.Start();
            // Polls every 200 ms for at most 100 rounds, about 20 seconds; hidden messages count,
            // so the total reaches 0 only once the worker has deleted both.
            for (var i = 0; i < 100 && RawQueue().ApproximateMessageCount > 0; i++)
                Thread.Sleep(200);
            Assert.Equal(0, RawQueue().ApproximateMessageCount);
            var answers = manager.GetAnswersForUser(user).OrderBy(a => a.Answer.questionid);
            // 31 is question 3's right option and 71 is not question 7's, giving True and False.
            Assert.Equal(new[] { "3 31 True", "7 71 False" }, answers.Select(a => a.Question.QuestionID + " " + a.Answer.answerid + " " + a.Answer.iscorect));
        }

        [Fact]
        public void AddAnswerUpdatesOnlyTheRowWithTheSameKey()
        {
            AnswersStorage.AddAnswer(new tableanswers { userid = user, questionid = 7, answerid = 71 });
            // Same user, question and answer as the row before, so this overwrites it rather than
            // adding a row; question 77 becomes a row of its own.
            AnswersStorage.AddAnswer(new tableanswers { userid = user, questionid = 7, answerid = 71, iscorect = true });
            AnswersStorage.AddAnswer(new tableanswers { userid = user, questionid = 77, answerid = 1 });
            Assert.Equal(new[] { "7 71 True", "77 1 False" }, AnswersStorage.GetAllAnswers(user).OrderBy(a => a.questionid).Select(a => a.questionid + " " + a.answerid + " " + a.iscorect));
        }

        [Fact]
        public void GetAnswersForUserPairsEachAnswerWithItsQuestion()
        {
            AnswersStorage.AddAnswer(new tableanswers { userid = user, questionid = 7, answerid = 72 });
            AnswersStorage.AddAnswer(new tableanswers { userid = user, questionid = 5, answerid = 51 });
            AnswersStorage.AddAnswer(new tableanswers { userid = "other" + user, questionid = 3, answerid = 31 });
            var answers = manager.GetAnswersForUser(user).OrderBy(a => a.Answer.questionid).ToList();
            Assert.Equal(new[] { 5, 7 }, answers.Select(a => a.Answer.questionid));
            // Question 5 has no SQL row, so its answer comes back with a null Question; the
            // ordering puts it first.
            Assert.Null(answers[0].Question);
            Assert.Equal("Seven", answers[1].Question.Text);
        }

        [Fact]
        public void GetNameIdentifierCleansTheClaimOrFallsBack()
        {
            // Spaces and the characters /, ? and # are dropped; an identity without the claim
            // gives NO_USER, and one that is not a claims identity gives an empty string.
            Assert.Equal("alicebob", new ClaimsIdentity(new Claim(ClaimTypes.NameIdentifier, "a lice/?#bob")).GetNameIdentifier());
            Assert.Equal("NO_USER", new ClaimsIdentity(new Claim("name", "alice")).GetNameIdentifier());
            Assert.Equal("", new GenericIdentity("alice").GetNameIdentifier());
        }
    }
}
