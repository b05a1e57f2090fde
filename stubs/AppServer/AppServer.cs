// Plain stand-in for the application server, another program that can't be had here.
// It answers IKRlEmpdoWCF from what each call sends, so that KRlEmpdo's jobs can run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using KRlEmpdoBD.ServiceReference;
namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KRlEmpdoWCF : IKRlEmpdoWCF
    {
        // Data packets of each provider, kept while the server runs.
        private static Dictionary<string, List<byte[]>> records = new Dictionary<string, List<byte[]>>();
        private bool logged;

        public static ServiceHost Open(int port)
        {
            ServiceHost host = new ServiceHost(typeof(KRlEmpdoWCF));
            host.AddServiceEndpoint(typeof(IKRlEmpdoWCF), new NetTcpBinding(SecurityMode.None),
                "net.tcp://localhost:" + port + "/IKRlEmpdoWCF");
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            ServiceHost host = Open(int.Parse(args[0]));
            Console.WriteLine("AppServer at net.tcp://localhost:" + args[0] + "/IKRlEmpdoWCF");
            Console.In.ReadToEnd();
            host.Close();
        }

        private void Call(string name, params object[] got)
        {
            Console.WriteLine(name + "(" + string.Join(", ", got.Select(Show)) + ")");
            if (!logged && name != "ProgramLogin")
            {
                throw new FaultException("La sesion no ha iniciado: llame a ProgramLogin");
            }
        }

        private static string Show(object value)
        {
            if (value is byte[])
            {
                return "byte[" + ((byte[])value).Length + "]";
            }
            if (value is object[])
            {
                return "{ " + string.Join(", ", ((object[])value).Select(Show)) + " }";
            }
            return value == null ? "null" : value.ToString();
        }

        private static List<byte[]> Provider(string name)
        {
            lock (records)
            {
                if (!records.ContainsKey(name))
                {
                    records[name] = new List<byte[]>();
                }
                return records[name];
            }
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Call("ProgramLogin", pDataIN);
            string user = pDataIN.Length > 0 ? pDataIN[0] as string : null;
            string password = pDataIN.Length > 1 ? pDataIN[1] as string : null;
            pDataOUT = new object[] { user };
            if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(password))
            {
                pStError = "Falta el usuario o la contrasena";
                return 1;
            }
            pStError = "";
            logged = true;
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Call("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            List<byte[]> list = Provider(ProviderName);
            lock (list)
            {
                list.Add((byte[])Delta);
            }
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Call("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            List<byte[]> list = Provider(ProviderName);
            lock (list)
            {
                byte[][] taken = (Count == -1 ? list : list.Take(Count)).ToArray();
                RecsOut = taken.Length;
                return taken.SelectMany(r => r).ToArray();
            }
        }

        public object AS_GetProviderNames()
        {
            Call("AS_GetProviderNames");
            lock (records)
            {
                return string.Join(",", records.Keys);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Call("AS_GetParams", ProviderName, OwnerData);
            return OwnerData;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Call("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            return Row;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Call("AS_DataRequest", ProviderName, Data);
            return Data[0];
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Call("AS_Execute", ProviderName, CommandText, Params, OwnerData);
            Params = CommandText;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Call("Generic", pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Call("EjecutarSQL", pDataIN);
            pDataOUT = pDataIN;
            pStError = "";
            return pDataIN.Length;
        }

        public int DiviPol(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            Call("DiviPol", pDataIn);
            pDataOut = pDataIn;
            pStError = "";
            return pDataIn.Length;
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Call("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma;
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Call("GenerarRMT", pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Call("AsignaEmpresa", pDataIN);
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Call("ActualizarSalidas", pStCodProg);
        }

        public DateTime BuscarFechaServidor()
        {
            Call("BuscarFechaServidor");
            return DateTime.Now;
        }
    }
}
