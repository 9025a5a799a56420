// Stand-in for the Azure role host: it creates the Validator's role, calls OnStart and, when that returns
// true, Run.
namespace RoleHost
{
    public static class Program
    {
        public static void Main()
        {
            var role = new Validator.WorkerRole();
            if (role.OnStart())
                role.Run();
        }
    }
}
