// Plays the COM client: creates the data server, joins it to the application server and logs in.
// Usage: mono Host.exe HOST PORT USER PASSWORD
using System;
using KRlEmpdoBD;
namespace Host
{
    class Host
    {
        static int Main(string[] args)
        {
            KRlEmpdo server = new KRlEmpdo();
            server.Set_Appserver(args[0], args[1]);
            object dataOut;
            string error;
            if (server.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out error) == 1)
            {
                Console.WriteLine(error);
                return 1;
            }
            Console.WriteLine(server.BuscarFechaServidor());
            object names = server.AS_GetProviderNames();
            Console.WriteLine(names);
            server.Dispose();
            return 0;
        }
    }
}
