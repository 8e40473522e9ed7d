/*
 * Routes each incoming Result to the IResultHandler registered under the result's Name. The
 * handler table is filled lazily: the first HandleResult call scans this assembly's exported
 * classes for IResultHandler implementations, creates each one and registers it under its
 * GetCommandName value. HandleResult drops failed results before the lookup, and AddHandler can
 * add or replace entries by name.
 */
using Common;
using Domain;
using Domain.CardGame;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Services
{
    public class ResultHandlerService
    {
        /// <summary>
        /// Command name to handler; stays null until SetupDefaultHandlers or AddHandler first runs.
        /// </summary>
        Dictionary<string, IResultHandler> _handlers;

        public ResultHandlerService()
        {

        }

        public void SetupDefaultHandlers(GameState gs)
        {
            if (_handlers != null) return;
            _handlers = new Dictionary<string,IResultHandler>();
            Assembly asm = System.Reflection.Assembly.GetAssembly(typeof(ResultHandlerService));
            IList<Type> typelist = new List<Type>();
            foreach (Type type in asm.GetExportedTypes()) if (type.IsClass) typelist.Add(type);
            
            foreach (Type type in typelist)
            {
                if (!type.IsClass) continue;
                Type handlerInterface = type.GetInterface("IResultHandler");
                if (handlerInterface != null)
                {
                    IResultHandler handler = null;
                    try
                    {
                        // Abstract classes or classes without a usable parameterless constructor
                        // throw here and are skipped.
                        handler = (IResultHandler)Activator.CreateInstance(type);
                    }
                    catch (Exception)
                    {
                    }
                    // Handlers with an empty command name are dropped; if two share a name, the
                    // one added later stays in the table.
                    if (handler != null && !string.IsNullOrEmpty(handler.GetCommandName()))
                        AddHandler(handler.GetCommandName(), handler);
                }
            }
        }

        public IResultHandler GetHandler(string commandName)
        {
            if (string.IsNullOrEmpty(commandName)) return null;
            if (_handlers == null) return null;
            if (!_handlers.ContainsKey(commandName)) return null;

            return _handlers[commandName];
        }

        public void AddHandler(string name, IResultHandler hand)
        {
            if (string.IsNullOrEmpty(name)) return;
            if (hand == null) return;
            // Creating the table here means that a call made before SetupDefaultHandlers makes
            // that method return early, so the reflected handlers are then not loaded.
            if (_handlers == null) _handlers = new Dictionary<string, IResultHandler>();
            if (_handlers.ContainsKey(name)) _handlers.Remove(name);

            _handlers[name] = hand;
        }

        public bool HandleResult(GameState gs, Result res)
        {
            SetupDefaultHandlers(gs);

            // Results are logged unless Env is Live; this runs before the null check, so it tests
            // each value itself.
            if (res != null && gs != null && gs.settings != null && gs.settings.Find("Env") != "Live")
                gs.Dispatch("Log", "Got result: " + res.Name + " " + res.Ok + " " + res.Msg + " " + res.Id + " " + res.Data);

            if (gs == null || res == null) return false;

            // Only the OnError command may pass with Ok false; any other failed result returns
            // false without reaching a handler.
            if (!res.Ok && res.Name != CommandList.OnError) return false;

            // An OnError result with no message, or one whose message carries the non-ok marker
            // text, is also dropped and never reaches the OnError handler.
            if (res.Name == CommandList.OnError && (string.IsNullOrEmpty(res.Msg) || res.Msg.IndexOf("Got non ok result") >= 0)) return false;

            IResultHandler handler = GetHandler(res.Name);
            if (handler == null) return false;

            return handler.HandleResult(gs, res);
        }

    }
}
