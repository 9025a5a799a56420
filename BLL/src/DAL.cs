/*
 * Maps the quiz's SQL tables for LINQ to SQL: questions, their options, and answer rows keyed by
 * question and answer id. The context takes the "dbRazorQuiz" connection string and gets an
 * unopened connection from the factory registered under its providerName, so the database is
 * whatever that provider reaches. Options have no table property; they load through each
 * question's Options association.
 */
using System.Configuration;
using System.Data.Common;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using DAL.Model;

namespace DAL
{
    public class dbRazorQuizDataContext : DataContext
    {
        /// <summary>
        /// A missing "dbRazorQuiz" entry gives null settings, and Connect then throws at its first
        /// line.
        /// </summary>
        public dbRazorQuizDataContext()
            : base(Connect(ConfigurationManager.ConnectionStrings["dbRazorQuiz"]))
        {
        }

        // The provider is looked up by the connection string's providerName.
        private static DbConnection Connect(ConnectionStringSettings settings)
        {
            var connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection();
            connection.ConnectionString = settings.ConnectionString;
            return connection;
        }

        public Table<Question> Questions
        {
            get { return GetTable<Question>(); }
        }
        public Table<Answer> Answers
        {
            get { return GetTable<Answer>(); }
        }
    }
}

namespace DAL.Model
{
    [Table(Name = "Questions")]
    public class Question
    {
        private EntitySet<Option> _Options = new EntitySet<Option>();

        [Column(IsPrimaryKey = true)]
        public int QuestionID { get; set; }
        [Column]
        public string Text { get; set; }
        /// <summary>
        /// ThisKey defaults to Question's primary key, so a question's options are the rows whose
        /// QuestionID equals it; LINQ to SQL fills the _Options field directly, as Storage names
        /// it.
        /// </summary>
        [Association(Storage = "_Options", OtherKey = "QuestionID")]
        public EntitySet<Option> Options
        {
            get { return _Options; }
        }
    }

    [Table(Name = "Options")]
    public class Option
    {
        [Column(IsPrimaryKey = true)]
        public int OptionID { get; set; }
        [Column]
        public int QuestionID { get; set; }
        [Column]
        public string Text { get; set; }
    }

    // The right option of a question.
    [Table(Name = "Answers")]
    public class Answer
    {
        [Column(IsPrimaryKey = true)]
        public int QuestionID { get; set; }
        [Column(IsPrimaryKey = true)]
        public int AnswerID { get; set; }
    }
}
