/*
 * Reads questions and answer keys through the SQL data context, and sends submitted answers to a
 * cloud queue instead of writing them directly. GetAnswersForUser joins the table-stored answers
 * with their questions, loading each question separately.
 */
using System.Collections.Generic;
using System.Linq;
using DAL;
using DAL.Model;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.StorageClient;

namespace BLL
{
    public partial class QuestionManager
    {
        public Question GetAquestion(int questionID)
        {
            using (var ctx = new dbRazorQuizDataContext())
            {
                // Options are loaded eagerly because the context is disposed before the caller
                // reads the question.
                var loadoptions = new System.Data.Linq.DataLoadOptions();
                loadoptions.LoadWith<Question>(d => d.Options);
                ctx.LoadOptions = loadoptions;

                var question = ctx.Questions
                    .FirstOrDefault(d => d.QuestionID == questionID);
                return question;
            }
        }
        public Question GetNextQuestion(int id)
        {
            using (var ctx = new dbRazorQuizDataContext())
            {
                // All questions are pulled into memory, and the one after id in that list order is
                // returned, or null if id is last or absent; for example, IDs 3, 5, 8 with id 5
                // give 8.
                var allq = ctx.Questions.ToList();
                var question = allq
                    .SkipWhile(item => item.QuestionID != id)
                    .Skip(1)
                    .FirstOrDefault();
                return question;
            }
        }

        public bool IsValid(int questionID, int answerID)
        {
            using (var ctx = new dbRazorQuizDataContext())
            {
                // Only the first answer row for the question is compared with answerID.
                var answer = ctx.Answers.FirstOrDefault(d => d.QuestionID == questionID);
                if (answer == null)
                    return false;
                return answer.AnswerID == answerID;
            }
        }
        public void SubmitAnswer(int questionID, int selectedAnswerID, string userID)
        {
            var answer = new AnswerToQue() { QuestionID = questionID, QuizID = 1, AnswerID = selectedAnswerID, UserID = userID };
            var que = GetQue();
            var value = AnswerToQue.Serialize(answer);
            que.AddMessage(new CloudQueueMessage(value));
        }

        public List<ExistingAnswer> GetAnswersForUser(string userID)
        {
            var allAnswers = AnswersStorage.GetAllAnswers(userID);

            // Each answer makes its own GetAquestion call, so every answer costs one new data
            // context and one query.
            return allAnswers
                .Select(answer => new { answer, question = GetAquestion(answer.questionid) })
                .Select(a => new ExistingAnswer() { Question = a.question, Answer = a.answer })
                .ToList();
        }
    }
}
