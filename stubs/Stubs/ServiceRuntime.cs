// Stand-in for the Azure SDK's ServiceRuntime: only the role base class that the role host (stubs/RoleHost) drives.
namespace Microsoft.WindowsAzure.ServiceRuntime
{
    public abstract class RoleEntryPoint
    {
        public virtual bool OnStart()
        {
            return true;
        }

        public virtual void Run()
        {
        }
    }
}
