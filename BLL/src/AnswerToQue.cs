/*
 * Holds one user's chosen answer to a quiz question as four identifiers and converts it to and
 * from JSON text with Json.NET. DeSerialize is the inverse of Serialize and rebuilds an instance
 * through the public property setters.
 */
using System;
using System.Web;
using Microsoft.WindowsAzure.StorageClient;
using System.Data.Services.Client;
using DAL;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
namespace BLL
{
    public class AnswerToQue
    {
        private String userID;

        public String UserID
        {
            get { return userID; }
            set { userID = value; }
        }
        private int questionID;

        public int QuestionID
        {
            get { return questionID; }
            set { questionID = value; }
        }
        private int quizID;

        public int QuizID
        {
            get { return quizID; }
            set { quizID = value; }
        }
        private int answerID;

        public int AnswerID
        {
            get { return answerID; }
            set { answerID = value; }
        }
        public static String Serialize(AnswerToQue answerToQue)
        {
            return JsonConvert.SerializeObject(answerToQue);
        }
        /// <summary>
        /// Malformed JSON makes Json.NET throw, and the text "null" returns a null reference, so
        /// callers should check the result.
        /// </summary>
        public static AnswerToQue DeSerialize(String json)
        {

            return JsonConvert.DeserializeObject<AnswerToQue>(json);
        }

    }
}
