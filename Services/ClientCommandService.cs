/*
 * Batches client commands, sends them to the game server as one Base64 query parameter and feeds
 * the decoded results to the result handlers. Callers add commands through GetData, which appends
 * to queue. TrySendCommands moves the whole queue into pending only when nothing is already
 * pending, so a new batch is not taken while one awaits a reply. The reply arrives in
 * HandleServerResponse, which clears pending, deserializes the results through ResultBinder and
 * passes them to HandleResults; that method runs each result through ResultHandlerService and then
 * tries the next send. Failures become OnError results through ShowError, and two or more
 * consecutive errors within four seconds make new sends discard the queue.
 */
using System;
using Common;
using System.Linq;
using Domain;
using Domain.CardGame;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;

namespace Services
{
    /**
     * Sends commands to the server and passes the responses
     * to the result handlers
    */
    public class ClientCommandService
    {
        /**
         * Stores commands for sending to the server
         * Will be stored locally until connection allows sending
        */

        public IList<Command> queue;
        //Current commands sent to the server
        public IList<Command> pending;
        /// <summary>
        /// Guards the hand-off between queue and pending: GetData appends under it, TrySendCommands
        /// checks and swaps under it, and HandleResults resets pending under it.
        /// </summary>
        private object PendingLock = new object();
        public Thread SendThread;

        /// <summary>
        /// Counts GetData batches that got past the login check; the first batch is let through
        /// even without a logged-in user.
        /// </summary>
        private int numMessageTimes;

        /// <summary>
        /// Set whenever a non-empty server reply is processed; nothing here resets it.
        /// </summary>
        public bool GotServerResponse;
        /// <summary>
        /// Stamped by ShowError; TrySendCommands compares it against a four-second window.
        /// </summary>
        public DateTime LastFailedSendTime = DateTime.UtcNow;
        /// <summary>
        /// Incremented by ShowError and reset to zero only when a non-empty reply decodes without
        /// throwing and no exception came with it.
        /// </summary>
        public int ConsecutiveErrorCount;

        public ClientCommandService()
        {
            queue = new List<Command>();
            pending = new List<Command>();
        }

        /// <summary>
        /// When non-empty, replaces the settings-derived server URL for every instance.
        /// </summary>
        public static string BaseURI = "";

        /// <summary>
        /// A null pending counts as nothing in flight, so the next TrySendCommands may send.
        /// </summary>
        public void ClearPending()
        {
            pending = null;
        }

        /// <summary>
        /// With queue null, TrySendCommands returns without sending until GetData creates a new
        /// list.
        /// </summary>
        public void ClearQueue()
        {
            queue = null;
        }

        /// <summary>
        /// Running count used only in the GotResults log line.
        /// </summary>
        private int times = 0;

        /// <summary>
        /// Entry point for a batch of results, from the server or from ShowError. Resetting pending
        /// first marks the batch as finished, so the TrySendCommands call at the end can send
        /// whatever queued up meanwhile.
        /// </summary>
        public void HandleResults(GameState gs, IList<Result> results)
        {
            lock (PendingLock)
            {
                pending = new List<Command>();
            }
            // Missing state, factory or results skip handling but still push the queue forward.
            if (gs == null || gs.fact == null || results == null)
            {
                TrySendCommands(gs);
                return;
            }
            // For example, the third batch of five results logs "GotResults: 3: [5]".
            gs.Dispatch("Log", "GotResults: " + (++times) + ": [" + results.Count + "]");
            try
            {
                ResultHandlerService resHandSrv = gs.fact.GetInstance<ResultHandlerService>();
                // Results are handled in server order; an exception from one handler stops the
                // rest of this batch and is logged below.
                foreach (Result res in results)
                {
                    resHandSrv.HandleResult(gs, res);
                }
            }
            catch (Exception e)
            {
                gs.Dispatch("Log", "EXC: " + e.Message + " --\n" + e.StackTrace);
                Console.WriteLine("Exception: " + e.Message + " " + e.StackTrace);
            }
            TrySendCommands(gs);
            return;
        }

        /// <summary>
        /// Wraps a single command in a one-element list and goes through the batch overload.
        /// </summary>
        public bool GetData(GameState gs, Command comm)
        {
            if (gs == null)
            {
                return false;
            }
            if (gs == null || comm == null)
            {
                return false;
            }
            List<Command> comms = new List<Command>();
            comms.Add(comm);
            return GetData(gs, comms);
        }

        private int hstimes = 0;

        /// <summary>
        /// Queues a batch and tries to send it. Returns false only for missing state or factory, or
        /// an empty batch; a batch dropped by the login check below still returns true.
        /// </summary>
        public bool GetData(GameState gs, IList<Command> commands)
        {
            if (gs == null)
            {
                return false;
            }
            if (gs == null || gs.fact == null || commands == null || commands.Count < 1)
            {
                return false;
            }
            // After the first batch, a client with no user id only queues batches that contain a
            // Login, SignUp or ForgotPassword command; for example, a batch of only LoadGame
            // before login is discarded without a send.
            if (numMessageTimes > 0)
            {
                if (gs.user == null || String.IsNullOrEmpty(gs.user.Id))
                {
                    bool foundLogin = false;
                    foreach (Command comm in commands)
                    {
                        if (comm.Name == CommandList.Login || comm.Name == CommandList.SignUp || comm.Name == CommandList.ForgotPassword)
                        {
                            foundLogin = true;
                            break;
                        }
                    }

                    if (!foundLogin)
                    {
                        return true;
                    }
                }
            }
            // Counted only for batches that pass the check, including the first.
            numMessageTimes++;

            lock (PendingLock)
            {
                // Recreates the queue if ClearQueue left it null.
                if (queue == null)
                {
                    queue = new List<Command>();
                }
                foreach (Command comm in commands)
                {
                    queue.Add(comm);
                }
            }

            TrySendCommands(gs);

            return true;
        }

        /// <summary>
        /// Moves the whole queue into pending and sends it, unless a batch is already pending. Also
        /// called from the result and error paths, so queued commands go out once the previous
        /// reply has been handled.
        /// </summary>
        public void TrySendCommands(GameState gs, bool forceSendNow = false)
        {
            //if the last failed send was recent, 
            //  don't bother sending, just clear and wait
            if (ConsecutiveErrorCount > 1)
            {
                // With two or more consecutive errors and the last one under four seconds ago,
                // everything queued is discarded, not delayed. For example, ConsecutiveErrorCount
                // 2 and a failure 1.5 seconds ago drops the queue and clears pending.
                if (LastFailedSendTime > DateTime.UtcNow.AddSeconds(-4))
                {
                    pending = null;
                    queue = new List<Command>();
                    return;
                }
            }


            //if not forced to send,
            //see if the queue holds anything besides piece commands
            //if so, then only send if (force or queue is not empty)
            forceSendNow = true;
            bool early = false;
            try
            {
                lock (PendingLock)
                {
                    // A non-empty pending list means a reply is still awaited; a null queue means
                    // nothing may be sent.
                    if ((pending != null && pending.Count > 0) || (queue == null))
                    {
                        early = true;
                    }
                    else
                    {
                        bool hasImportantData = false;
                        foreach (Command comm in queue)
                        {
                            // A command counts as important when its name does not contain
                            // "Piece"; null names never count.
                            if (comm.Name != null && comm.Name.IndexOf("Piece") < 0)
                            {
                                hasImportantData = true;
                                break;
                            }
                        }
                        if (!hasImportantData)
                        {
                            if (!forceSendNow)
                            {
                                early = true;
                            }
                        }
                    }
                    // Swapping under the lock makes commands added by GetData during the send land
                    // in the fresh queue, not in the batch in flight.
                    if (!early)
                    {
                        pending = queue;
                        queue = new List<Command>();
                        forceSendNow = false;
                    }
                }
            }
            catch (Exception)
            {
            }
            if (early)
            {
                return;
            }

            // An empty queue still produces a swap; with nothing to send, only the loading screen
            // is hidden.
            if (pending == null || pending.Count < 1)
            {
                gs.Dispatch("HideLoadingScreen");
                return;
            }
            try
            {
                // The callback argument is only null-checked by GetDataWithHandler; the reply
                // comes back through HandleServerResponse.
                GetDataWithHandler(gs, pending, new ClientResultCallback(HandleResults));
            }
            catch (Exception e)
            {
                // A send that throws drops its batch and retries, which sends any commands queued
                // since.
                gs.Dispatch("Log", "Get Data Exception: " + e.Message);
                pending = null;
                TrySendCommands(gs);
            }
        }

        /// <summary>
        /// Builds the request URL for a batch and starts the web request. Returns false without
        /// sending when any input is missing, or when no user id can be found after game data has
        /// been loaded once.
        /// </summary>
        private bool GetDataWithHandler(GameState gs, IList<Command> commands, ClientResultCallback callback)
        {
            if (gs == null || gs.settings == null || gs.fact == null || commands == null || commands.Count < 1 || callback == null)
            {
                return false;
            }

            foreach (Command comm in commands)
            {
                comm.SetVar("a", "b");
            }

            // The setting key is built from two other settings: with Env "Prod" and NetworkName
            // "Main" it looks up "ProdMainSiteUrl".
            string URL = gs.settings.Find(gs.settings.Find("Env") + gs.settings.Find("NetworkName") + "SiteUrl");
            if (!String.IsNullOrEmpty(ClientCommandService.BaseURI))
            {
                URL = ClientCommandService.BaseURI;
            }

            // Commands are serialized, ASCII-encoded and Base64-encoded into the single Data query
            // parameter; ASCII encoding turns any non-ASCII character into "?".
            string data = CommandUtils.SerializeCommands(commands);
            byte[] dataBytes = System.Text.Encoding.ASCII.GetBytes(data); 
            String encodedData = Convert.ToBase64String(dataBytes);

            URL = URL + "?Data=" + encodedData;

            IGameCenterService gcs = gs.fact.GetInstance<IGameCenterService>();
            // An id equal to the local user id is treated as no id, so the fallback below uses the
            // logged-in user's id.
            string gcid = gcs.GetId(gs);
            ICardGameUserService ucs = gs.fact.GetInstance<ICardGameUserService>();
            if (gcid == ucs.LocalUserId) {
                gcid = "";
            }
            if (String.IsNullOrEmpty(gcid) && gs != null && gs.user != null)
            {
                gcid = gs.user.Id;
            }
            // With no id at all, once game data has ever loaded and is present, the pending batch
            // is cleared on the factory's ClientCommandService and nothing is sent.
            if (String.IsNullOrEmpty(gcid))
            {
                if (gs.settings.Find("EverLoadedData") == "True")
                {
                    if (gs.data != null)
                    {
                        ClientCommandService commServ = gs.fact.GetInstance<ClientCommandService>();
                        commServ.ClearPending();
                        return false;
                    }
                }
            }

            // Optional parameters are appended only when present; for example, a session id but no
            // user id adds only &sessionid=.
            if (gs != null && gs.settings != null)
            {
                string version = gs.settings.Find("Version");
                if (!String.IsNullOrEmpty(version))
                {
                    URL = URL + "&Version=" + version;
                }
            }
            if (gs != null && gs.user != null)
            {
                
                if (!String.IsNullOrEmpty(gs.user.SessionId))
                {
                    URL = URL + "&sessionid=" + gs.user.SessionId;
                }
                if (!String.IsNullOrEmpty(gs.user.Id))
                {
                    URL = URL + "&userid=" + gs.user.Id;
                }
            }

            // The request goes through the factory's IWWW; HandleServerResponse receives the reply
            // text or the exception.
            IWWWFactory wfac = gs.fact.GetInstance<IWWWFactory>();
            IWWW www = wfac.GetWWW();
            try
            {
                www.GetData(gs, URL, new ClientStringCallback(HandleServerResponse));
            }
            catch (Exception e)
            {
                Console.WriteLine("Error sending data: " + e.Message);
                // Rethrown so TrySendCommands drops the batch and retries.
                throw;
            }
            return true;
        }

        /// <summary>
        /// Processes one web reply: clears pending, decodes and deserializes the results, hands
        /// them on, then tries the next send.
        /// </summary>
        public void HandleServerResponse(GameState gs, string result, Exception ex)
        {
            if (gs == null || gs.fact == null)
            {
                return;
            }
            gs.Dispatch("HideLoadingScreen");
            if (gs == null || gs.fact == null || gs.settings == null)
            {
                return;
            }

            // Cleared before decoding, so the batch counts as finished even if the reply cannot be
            // read.
            pending = null;

            if (!String.IsNullOrEmpty(result))
            {
                try
                {
                    GotServerResponse = true;
                    string goodResult = result;
                    // Only text before the first carriage return is kept, then leading spaces are
                    // stripped; for example " QUJD\r\n" becomes "QUJD". A reply of only spaces
                    // runs past the end and throws, which is reported below like any decode error.
                    if (result.IndexOf('\r') >= 0)
                    {
                        goodResult = goodResult.Substring(0, result.IndexOf('\r'));
                    }
                    while (goodResult[0] == ' ')
                    {
                        goodResult = goodResult.Substring(1);
                    }

                    // Malformed Base64 throws FormatException, which also ends in ShowError.
                    byte[] resByte = Convert.FromBase64String(goodResult);

                    MemoryStream memStream = new System.IO.MemoryStream(resByte);
                    // Simple assembly style matches assemblies by name without version, and
                    // ResultBinder limits which types the stream may create.
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
                    bf.Binder = new ResultBinder();
                    // A payload of any other type yields null here and is skipped without an
                    // error.
                    IList<Result> results = (bf.Deserialize(memStream) as IList<Result>);
                    if (results != null)
                    {
                        HandleResults(gs, results);
                    }
                    // A decoded reply only resets the error count when no exception came with it.
                    if (ex == null)
                    {
                        ConsecutiveErrorCount = 0;
                    }
                }
                catch (Exception e)
                {
                    ShowError(gs, "Exception on handle results: " + e.Message);
                }
                TrySendCommands(gs, true);
                return;
            }

            // An empty reply with no exception is still counted as an error.
            if (ex == null)
            {
                ShowError(gs, "Exception on download from web");
                TrySendCommands(gs, true);
                return;
            }

            // The message carries the exception's source and stack trace, plus the inner
            // exception's message and trace when present.
            string errMsg = ex.Message + " ** " + ex.Source + " --\n" + ex.StackTrace;
            if (ex.InnerException != null)
            {
                errMsg = errMsg + " Inner: " + ex.InnerException.Message + " " + ex.InnerException.StackTrace;
            }

            // Name resolution failures get a short fixed message instead of the full trace.
            if (errMsg.IndexOf("NameResolutionFailure") < 0)
            {
                ShowError(gs, "WWW: " + errMsg);
            }
            else
            {

                ShowError(gs, "MyWeb request error: NameResolutionError");
            }

            TrySendCommands(gs, true);
        }

        /// <summary>
        /// Turns a failure into an OnError result sent through HandleResults, so it reaches the
        /// handlers like a server result. Because the count and time are updated first, the
        /// TrySendCommands call inside HandleResults applies the backoff: the second error in a row
        /// drops the queue.
        /// </summary>
        private void ShowError(GameState gs, string msg)
        {
            /**
             * Create an error results, add it to the general result loop
            */
            ConsecutiveErrorCount++;
            LastFailedSendTime = DateTime.UtcNow;
            IList<Result> results = new List<Result>();
            Result errorResult = new Result(null);
            errorResult.Ok = true;
            errorResult.Name = CommandList.OnError;
            errorResult.Msg = msg;
            results.Add(errorResult);
            HandleResults(gs, results);
        }
    }

    /**
     * Lets the server's answers hold only the game's own types,
     * and lists of them, of strings or of primitives
    */
    public class ResultBinder : System.Runtime.Serialization.SerializationBinder
    {
        /// <summary>
        /// Called by BinaryFormatter for each type named in the stream; throwing here aborts the
        /// whole Deserialize call, which HandleServerResponse reports through ShowError.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // A name that cannot be resolved gives null, which IsAllowed rejects.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (!IsAllowed(type))
            {
                throw new System.Runtime.Serialization.SerializationException("Type not allowed in server response: " + typeName);
            }
            return type;
        }

        /// <summary>
        /// Allows string, primitives, List&lt;T&gt; whose element type is allowed (checked
        /// recursively), and any type from the assembly that defines Result. For example,
        /// List&lt;List&lt;int&gt;&gt; passes through two recursions, while int[] and
        /// Dictionary&lt;string,int&gt; are rejected because they are neither a generic List nor
        /// from that assembly.
        /// </summary>
        private bool IsAllowed(Type type)
        {
            if (type == null)
            {
                return false;
            }
            if (type == typeof(string) || type.IsPrimitive)
            {
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsAllowed(type.GetGenericArguments()[0]);
            }
            return type.Assembly == typeof(Result).Assembly;
        }
    }

}
