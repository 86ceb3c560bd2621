// Stand-in for SA.Common.Models.Result and Error (Stan's Assets).
namespace SA.Common.Models
{
    public class Error
    {
        public int Code { get; }
        public string Message { get; }

        public override string ToString()
        {
            return Code + ": " + Message;
        }
    }

    public class Result
    {
        public Error Error { get; }
        public bool HasError => Error != null;
        public bool IsSucceeded => !HasError;
    }
}
