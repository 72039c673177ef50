// Stand-in for the ADOX COM interop assembly: Catalog.Create, handed on to the registered
// ADOX.Catalog COM class (Windows with the Jet/ACE providers only).
using System;

namespace ADOX
{
    public class Catalog
    {
        /// <summary>Creates the database the connection string names.</summary>
        public object Create(string ActiveConnection)
        {
            dynamic catalog = Activator.CreateInstance(Type.GetTypeFromProgID("ADOX.Catalog", true));
            return catalog.Create(ActiveConnection);
        }
    }
}
