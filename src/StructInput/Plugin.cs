/*
 * Initialize and Terminate are the host's load and unload hooks; both do nothing here.
 */
using Autodesk.AdvanceSteel.Runtime;

namespace AsCreateStructure
{
    public sealed class Plugin : IExtensionApplication
    {
        public void Initialize()
        {
            
        }

        public void Terminate()
        {
            
        }




    }
}
