/*
 * Maps one stored answer (user, question, chosen answer and whether it was correct) onto an Azure
 * table entity whose keys are computed from its fields rather than stored.
 */
using System;
using System.Web;
using Microsoft.WindowsAzure.StorageClient;
using System.Data.Services.Common;
namespace BLL
{
    [DataServiceKey(new string[2] { "PartitionKey", "RowKey" })]
    public class tableanswers : TableServiceEntity
    {
        private String _userid;

        public String userid
        {
            get { return _userid; }
            set { _userid = value; }
        }
        private int _questionid;

        public int questionid
        {
            get { return _questionid; }
            set { _questionid = value; }
        }
        private int _answerid;

        public int answerid
        {
            get { return _answerid; }
            set { _answerid = value; }
        }
        private bool _iscorect;

        public bool iscorect
        {
            get { return _iscorect; }
            set { _iscorect = value; }
        }
        // Every row goes into the single partition "a"; the setter passes its value to the base
        // class, but the getter never reads it back.
        public override string PartitionKey
        {
            get { return "a"; }
            set { base.PartitionKey = value; }
        }
        // The same user, question and answer always give the same key, and a null userid gives a
        // key that starts with "_".
        public override string RowKey
        {
            get
            {
                // Parts are joined with "_", so "u1", 12, 3 gives "u1_12_3". iscorect is not part
                // of the key.
                return userid + "_" + questionid + "_" + answerid;
            }
            set
            {
                base.RowKey = value;
            }
        }
    }
}
