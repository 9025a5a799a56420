/*
 * Pairs a stored answer row with its loaded question.
 */
using DAL.Model;

namespace BLL
{
    public class ExistingAnswer
    {
        public Question Question { get; set; }
        public tableanswers Answer { get; set; }
    }
}
