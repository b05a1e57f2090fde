/*
 * Exposes to COM clients a proxy that forwards each call to a session-based WCF service contract,
 * IKRlEmpdoWCF, over a channel that Set_Appserver builds. Each method turns its variant arguments
 * into object arrays, calls the channel and turns WCF errors into COMException or error results.
 * Set_Appserver has to run before any other call, and ProgramLogin should run next. ProgramLogin's
 * input is kept so that InicializaServer can rebuild the channel and log in again when a
 * communication error breaks the session. Several methods then repeat their call once on the new
 * channel, and the rest report the failure. Dispose closes or aborts the channel.
 */
using System;
using System.Runtime.InteropServices;
using Midas;
using KRlEmpdoBD.ServiceReference;
using System.ServiceModel;
using KactusDiscovery;
namespace KRlEmpdoBD
{
    //************************
    //DECLARACION DE INTERFACE
    //************************

    [ComVisible(true)]
    [Guid("C8E08F5E-F2F3-4C94-8EA3-4674A20611B9")]
    public interface IKRlEmpdo
    {
        /// <summary>
        /// Must be the first call, because it stores the two values and builds the channel that
        /// every other member uses.
        /// </summary>
        void Set_Appserver(string valueA, string valueB);
        /// <summary>
        /// Returns the service's result code, and InicializaServer treats a result of 1 as a failed
        /// login.
        /// </summary>
        int ProgramLogin(dynamic p_data_in , out dynamic p_data_out, out string p_txtError);

        int Generic(dynamic pDataIN,
            out dynamic pDataOUT);        
       DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(dynamic pArrPrograma,
            string pStParams,
            string pStTipUsua,
            string pStCodUsua,
            out dynamic pDataOUT);
        int GenerarRMT(dynamic pDataIN);
       void AsignaEmpresa(dynamic pDataIN);
        int EjecutarSQL(dynamic pDataIN,
            out dynamic pDataOUT,
            out string pStError);
        int DiviPol(dynamic pDataIn,
       out dynamic pDataOut, out string pStError);
     }

    //**************************
    //DECLARACION DE LA CLASE
    //**************************

    [ComVisible(true),
        Guid("B8C5E114-62F2-468D-BF0E-93FCD92D052A"),
        ProgId("KRlEmpdoBD.KRlEmpdo"),
        ClassInterface(ClassInterfaceType.AutoDual)]
    public class KRlEmpdo : IKRlEmpdo, IAppServer , IDisposable 
    {
       /// <summary>
       /// Channel proxy to the service. It is null until Set_Appserver runs, and it is replaced
       /// each time InicializaServer rebuilds it.
       /// </summary>
       private IKRlEmpdoWCF com;
       /// <summary>
       /// Appended after the exception type name when a call fails by timeout or communication
       /// error. The text asks the user to log in again after a period of inactivity.
       /// </summary>
       private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

       /// <summary>
       /// Input of the latest ProgramLogin call, kept so InicializaServer can repeat the login.
       /// g_data_out and g_Txterror receive the outputs of that repeat.
       /// </summary>
       private dynamic g_data_in;
       private dynamic g_data_out;
       private string g_Txterror;
       /// <summary>
       /// Endpoint values from the last Set_Appserver call, reused by InicializaServer to build a
       /// new channel.
       /// </summary>
       private string g_valueA;
       private string g_valueB;

        #region DECLARACION ONSCRIPTODATABASE 
         #region DECLARACIONES MIDAS

        /// <summary>
        /// Forwards a delta of changes to the service and returns its result, with the error count
        /// and owner data coming back through the out and ref parameters.
        /// </summary>
        public dynamic AS_ApplyUpdates(string ProviderName,
            dynamic Delta, int
            MaxErrors,
            out int ErrorCount,
            ref dynamic OwnerData)
        {
            try
            {
                dynamic a = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result is sent back as DBNull.Value, so the COM caller receives a Null
                // variant instead of an empty reference.
                return (a == null) ? DBNull.Value : a;
            }
            catch (FaultException ex)
            {
                // FaultException derives from CommunicationException, so it must be caught first.
                // That way a fault raised by the service is reported and not treated as a broken
                // connection that needs a new session.
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // A communication error leaves the channel unusable, so InicializaServer builds a
                // new one and logs in again before the call is made once more. An exception thrown
                // by this second call is not caught by the catch clauses that follow.
                InicializaServer();
                dynamic a = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return (a == null) ? DBNull.Value : a;
            }
            catch (TimeoutException ex)
            {
                // TimeoutException is not a CommunicationException, so it reaches this clause. The
                // message is the type name followed directly by Message, with no separator.
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

       
        public dynamic AS_GetRecords(string ProviderName,
            int Count, 
            out int RecsOut,
            int Options, 
            string CommandText, 
            ref dynamic Params,
            ref dynamic OwnerData)
        {
            // Normalises the inputs before the call. For example, Params of DBNull becomes "" and
            // then {""}, Params of 7 becomes {7}, and an existing array such as {1, 2} is passed
            // through unchanged.
            CommandText = CommandText ?? "";
            Params = Params is DBNull ? "" : Params;

            dynamic[] p = (Params is dynamic[] && !(Params is DBNull)) ? (dynamic[])Params : new dynamic[] { Params };

            try
            {
                dynamic a = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref p, ref OwnerData);
                // The caller's Params is reset to an empty string after the call, and any values
                // the service returns in p are not copied back to it.
                Params = "";
                return a;
            
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();

                dynamic a = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref p, ref OwnerData);
                Params = "";
                return a;
            }
            catch (TimeoutException ex)
            {
                // Unlike the other AS_ methods, a timeout here is also handled by rebuilding the
                // session and repeating the request once.
                InicializaServer();
                dynamic a = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref p, ref OwnerData);
                Params = "";
                return a;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }

        public dynamic AS_DataRequest(string ProviderName,
            dynamic Data)
        {
           // DBNull becomes a one-element array holding an empty string. Any other value must
           // already be an array, or the cast throws.
           dynamic[] p = (!(Data is DBNull)) ? (dynamic[])Data : new dynamic[] { "" } ; 

            try
            {
                return com.AS_DataRequest(ProviderName, p);
            }
            catch (FaultException ex)
            {
                 throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, p);
            }
            catch (TimeoutException ex)
            {
                  throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                 throw new COMException(ex.GetType().FullName + ex.Message); 
            }
            
        }

        public dynamic AS_GetProviderNames()
        {
            try
            {
                 return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                 throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            {
                 throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                 throw new COMException(ex.GetType().FullName + ex.Message); 
            }
        }

        public dynamic AS_GetParams(string ProviderName, ref dynamic OwnerData)
        {
            try
            {
                 return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                 throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                 throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                 throw new COMException(ex.GetType().FullName + ex.Message); 
            }
        }

        public dynamic AS_RowRequest(string ProviderName,
            dynamic Row,
            int RequestType,
            ref dynamic OwnerData)
        {
            
            try
            {
                 return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                 throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                  throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                 throw new COMException(ex.GetType().FullName + ex.Message); 
            }
            
        }

        /// <summary>
        /// No repeat is made on a communication error here. Every failure becomes a COMException,
        /// and faults and communication errors carry only their message.
        /// </summary>
        public void AS_Execute(string ProviderName,
            string CommandText,
            ref dynamic Params,
            ref dynamic OwnerData)
        {
             try
            {
                
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
             catch (FaultException ex)
             {
                 throw new COMException(ex.Message);
             }
             catch (CommunicationException ex)
             {
                 throw new COMException(ex.Message);
             }
             catch (TimeoutException ex)
             {
                 throw new COMException(ex.GetType().FullName + Message);
             }
             catch (Exception ex)
             {
                 throw new COMException(ex.GetType().FullName + ex.Message); 
             }
        }
          #endregion


        #region DECLARACIONES DE LOGIN
         /// <summary>
         /// Sends the login data to the service and returns its result code. Communication and
         /// timeout errors are returned as results instead of being thrown.
         /// </summary>
         public int ProgramLogin(dynamic p_data_in, out dynamic p_data_out, out string p_txtError)
         {
             try
             {
                 // Saved before the call so a later InicializaServer can repeat this login, even
                 // if this attempt fails.
                 g_data_in = p_data_in;
                 dynamic[] a = (dynamic[])p_data_in;

                 dynamic[] b;
                 int res = com.ProgramLogin(a, out b, out p_txtError);
                 p_data_out = b;
                 return res;
             }

             catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException ex)
                {
                   // The caller gets 0, with p_data_out set to 0 and the exception message in
                   // p_txtError.
                   p_data_out = 0;
                   p_txtError = ex.Message;
                   return 0;
                }
                catch (TimeoutException ex)
                {
                    p_data_out = 0;
                    p_txtError = ex.Message;
                    return 0;
                 }
                 catch (Exception ex)
                {
                    // Other errors keep only the message, without the type name that most other
                    // methods prepend.
                    throw new COMException(ex.Message); 
                }
         }
        #endregion
        #endregion



        /// <summary>
        /// Rebuilds the channel from the saved endpoint values and repeats the last login with its
        /// saved input. The contract requires a session, so a new channel has no login until this
        /// runs. A result of 1 throws with the returned error text. Because ProgramLogin returns 0
        /// on communication and timeout errors, those cases do not throw here.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_valueA, g_valueB);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }


        }
       /// <summary>
       /// Public parameterless constructor for COM creation. No channel exists until Set_Appserver
       /// is called.
       /// </summary>
       public KRlEmpdo ()
       {
       }

       //**************************
       //IMPLEMENTACION DE METODOS
       //**************************
        public void Set_Appserver(string valueA, string valueB)
       {
           g_valueA = valueA;
           g_valueB = valueB;
           // The values are stored before the channel is built so InicializaServer can rebuild it
           // later. The earlier channel held in com is replaced.
           com = new ServiceWrapper<IKRlEmpdoWCF>(valueA,valueB).Channel;
          
           
       }


        #region DECLARACIONES KRlEmpdo
        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        #region IKRlEmpdo Members

        /// <summary>
        /// Communication errors are not repeated here. Like timeouts, they become a COMException
        /// made of the type name and Message.
        /// </summary>
        public int Generic(dynamic pDataIN,
            out dynamic pDataOUT)
        {
            // DBNull becomes {""}, and any other input must already be an array.
            dynamic[] p = (pDataIN is DBNull)? new dynamic[] {""} : (dynamic[])pDataIN;
           

            try
            {
                dynamic[]p1;
                int res = com.Generic(p, out p1);
                pDataOUT = p1;
                return res;
            }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException ex)
                {
                    throw new COMException(ex.GetType().FullName + Message);
                }
                catch (TimeoutException ex)
                {
                    throw new COMException(ex.GetType().FullName + Message);
                }
                catch (Exception ex)
                {
                    throw new COMException(ex.GetType().FullName + ex.Message); 
                }
        }

        /// <summary>
        /// Returns the service's date and time. Failures other than service faults carry the
        /// exception type name, two spaces and a message.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                 throw new COMException(ex.Message);
            }
             catch (CommunicationException ex)
            {
                 throw new COMException(ex.GetType().FullName + "  " + Message);
            }
             catch (TimeoutException ex)
            {
                 throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                 throw new COMException(ex.GetType().FullName + "  " + ex.Message); 
            }
        }

        /// <summary>
        /// Passes the program code to the service with no return value. Errors are mapped the same
        /// way as in BuscarFechaServidor.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                 throw new COMException(ex.Message);
            }
             catch (CommunicationException ex)
            {
                 throw new COMException(ex.GetType().FullName + "  " + Message);
            }
             catch (TimeoutException ex)
            {
                 throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                 throw new COMException(ex.GetType().FullName + "  " + ex.Message); 
            }
        }

        /// <summary>
        /// pArrPrograma must be an array. pDataOUT is assigned only when the service call returns
        /// normally, and every failure throws.
        /// </summary>
        public void BuscarPathProgramaArreglo(dynamic pArrPrograma,
            string pStParams,
            string pStTipUsua,
            string pStCodUsua,
            out dynamic pDataOUT)
            
        { try
            {
                dynamic[] p = (dynamic[])pArrPrograma;
                dynamic[] p1;
                com.BuscarPathProgramaArreglo(p,pStParams,pStTipUsua,pStCodUsua,
                    out p1);
                pDataOUT = p1;
             }
               catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException ex)
                {
                    throw new COMException(ex.GetType().FullName +"  " +Message);
                }
                catch (TimeoutException ex)
                {
                    throw new COMException(ex.GetType().FullName +"  "+Message);
                }
                catch (Exception ex)
                {
                    throw new COMException(ex.GetType().FullName + "  " + ex.Message); 
                }
        }

        /// <summary>
        /// Returns the service's integer result for the given array, with no repeat on
        /// communication errors.
        /// </summary>
        public int GenerarRMT(dynamic pDataIN)
        {
              try
                {
                    dynamic[] p = (dynamic[])pDataIN;
                    return com.GenerarRMT(p);
                }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException ex)
                {
                    throw new COMException(ex.GetType().FullName + "  " + Message);
                }
                catch (TimeoutException ex)
                {
                    throw new COMException(ex.GetType().FullName + "  " + Message);
                }
                catch (Exception ex)
                {
                    throw new COMException(ex.GetType().FullName + "  " + ex.Message); 
                }
        }

        /// <summary>
        /// Sends the array to the service and returns nothing, so any failure is reported only as a
        /// COMException.
        /// </summary>
        public void AsignaEmpresa(dynamic pDataIN)
        {
              try
                {
                    dynamic[] a = (dynamic[])pDataIN;
               
                    com.AsignaEmpresa(a);
                }
                  catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException ex)
                {
                    throw new COMException(ex.GetType().FullName + "  " + Message);
                }
                catch (TimeoutException ex)
                {
                    throw new COMException(ex.GetType().FullName + "  " + Message);
                }
                catch (Exception ex)
                {
                    throw new COMException(ex.GetType().FullName + "  " + ex.Message); 
                }
                
        }

        /// <summary>
        /// Returns the service's result code along with its output array and error text. Of the
        /// methods outside the AS_ group, this is the only one that rebuilds the session and
        /// repeats the call once after a communication error.
        /// </summary>
        public int EjecutarSQL(dynamic pDataIN,
            out dynamic pDataOUT,
            out string pStError)
        {
                try
                {
                    dynamic[] a = (dynamic[])pDataIN;
                    
                    dynamic[] p;
                    int res = com.EjecutarSQL(a, out p, out pStError);
                    pDataOUT = p;
                    return res;
                }
                catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException ex)
                {

                    InicializaServer();
                    // The input is converted again because the variable declared in the try block
                    // is out of scope in this clause.
                    dynamic[] a = (dynamic[])pDataIN;

                    dynamic[] p;
                    int res = com.EjecutarSQL(a, out p, out pStError);
                    pDataOUT = p;
                    return res;
                }
                catch (TimeoutException ex)
                {
                    throw new COMException(ex.GetType().FullName + "  " + Message);
                }
                catch (Exception ex)
                {
                    throw new COMException(ex.GetType().FullName + "  " + ex.Message); 
                }
               

        }

        /// <summary>
        /// Returns the service's result code with its output array and error text. Communication
        /// errors become a COMException instead of a repeated call.
        /// </summary>
        public int DiviPol(dynamic pDataIn,
            out dynamic pDataOut, out string pStError)
        {try
                {
                    dynamic[] a = (dynamic[])pDataIn;

                    dynamic[] p;
                    int res = com.DiviPol(a, out p, out pStError);
                    pDataOut = p;
                    return res;
                }
                   catch (FaultException ex)
                {
                    throw new COMException(ex.Message);
                }
                catch (CommunicationException ex)
                {
                    throw new COMException(ex.GetType().FullName +"  " + Message);
                }
                catch (TimeoutException ex)
                {
                    throw new COMException(ex.GetType().FullName + "  " + Message);
                }
                catch (Exception ex)
                {
                    throw new COMException(ex.GetType().FullName + "  " + ex.Message); 
                }
        }

        #endregion
        #endregion
        #region IDisposable Members
        public void Dispose()
        {

            if (com != null)
            {
                // The proxy is cast to IClientChannel so its state can be read and it can be
                // closed or aborted.
                IClientChannel channel = (IClientChannel)com;
                // A faulted channel cannot be closed in order, so it is aborted instead.
                if (channel.State == CommunicationState.Faulted)
                {
                    channel.Abort();
                }
                else
                {
                    try
                    {
                        // Close ends the session in order. The rethrow below lets the caller see
                        // why the close failed.
                        channel.Close();
                    }
                    catch (Exception)
                    {
                        // A Close that fails leaves the channel open, so it is aborted.
                        channel.Abort();
                        throw;
                    }
                }
            } 
        }
        #endregion
         
    }

    

}
