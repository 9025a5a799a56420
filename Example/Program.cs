/*
 * Runs one pass through the quiz from the console: turns the first argument into a name
 * identifier, prints the question named by the second with its options and the id of the question
 * after it, submits the third as the answer, and lists the user's stored answers with their
 * question text and result.
 */
using System;
using BLL;
using Microsoft.IdentityModel.Claims;

namespace Example
{
    // Run with a user name, a question id and an answer id.
    public static class Program
    {
        public static void Main(string[] args)
        {
            var userID = new ClaimsIdentity(new Claim(ClaimTypes.NameIdentifier, args[0])).GetNameIdentifier();
            var manager = new QuestionManager();
            var question = manager.GetAquestion(int.Parse(args[1]));
            Console.WriteLine(question.QuestionID + ": " + question.Text);
            foreach (var option in question.Options)
                Console.WriteLine("  " + option.OptionID + ": " + option.Text);
            var next = manager.GetNextQuestion(question.QuestionID);
            Console.WriteLine("next question: " + (next == null ? "none" : next.QuestionID.ToString()));

            // Submitting only queues the answer, so the listing shows it only after a Validator
            // role has stored it.
            manager.SubmitAnswer(question.QuestionID, int.Parse(args[2]), userID);
            Console.WriteLine("stored answers of " + userID + ":");
            foreach (var answer in manager.GetAnswersForUser(userID))
                Console.WriteLine("  " + answer.Answer.questionid + " " + (answer.Question == null ? "(no such question)" : answer.Question.Text)
                    + " -> " + answer.Answer.answerid + (answer.Answer.iscorect ? " right" : " wrong"));
        }
    }
}
