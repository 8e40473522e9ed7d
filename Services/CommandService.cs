/*
 * Builds a static table from command name to the object and method that handle it, by reflecting
 * over the types the object factory knows. For each type it looks up an instance, then registers
 * every public method on that instance whose name ends in "Comm", whose return type is named
 * Result and whose parameters are (GameState, Command). Each such method is stored under its name
 * without the suffix, together with the instance that will be called.
 */
using System;
using System.Collections.Generic;
using Domain;
using System.Reflection;

namespace Services {
    /**
     * Get information about our Command handlers
    */
    public class CommandService {

        /// <summary>
        /// Static, so one table is shared by every CommandService; SetupServerCommands adds to it
        /// and never clears it.
        /// </summary>
        public static Dictionary<string, CommandInfo> _commands;

        public void SetupServerCommands(IObjectFactory fact, bool overrides = false) {
            if (fact == null) {
                return;
            }

            if (_commands == null) {
                _commands = new Dictionary<string, CommandInfo>();
            }
            
            IList<Type> keys = fact.GetKeys();
            if (keys == null) {
                return;
            }

            foreach (Type aType in keys) {
                // Instance lookup falls back from the type's own name, to the first interface name
                // that resolves, to the nearest base type name that resolves.
                object aObj = fact.GetInstanceByName(aType.Name);
                if (aObj == null) {
                    foreach (Type faceType in aType.GetInterfaces()) {
                        aObj = fact.GetInstanceByName(faceType.Name);
                        if (aObj != null) {
                            break;
                        }
                    }
                }
                if (aObj == null) {
                    Type baseType = aType.BaseType;
                    while (baseType != null && aObj == null) {
                        aObj = fact.GetInstanceByName(baseType.Name);
                        baseType = baseType.BaseType;
                    }
                }
                if (aObj != null) {
                    // Only public methods are seen, since GetMethods is called without binding
                    // flags.
                    MethodInfo[] objInfos = aObj.GetType().GetMethods();
                    foreach (MethodInfo aInfo in objInfos) {
                        if (okMethodInfo(aInfo, true)) {
                            // Strips the four-letter "Comm" suffix, so a method named LoginComm
                            // registers as "Login".
                            string commandName = aInfo.Name.Substring(0, aInfo.Name.Length - 4);
                            addCommandToObject(aObj, commandName, aInfo.Name, fact);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expected parameter types, compared by short type name in this order.
        /// </summary>
        string[] paramTypeNames = new string[] { "GameState", "Command" };

        /// <summary>
        /// checkName adds the rule that the name is at least five characters and ends in "Comm"; a
        /// method named just "Comm" fails. Types are compared by Name only, so a type named Result
        /// from any namespace matches.
        /// </summary>
        public bool okMethodInfo(MethodInfo info, bool checkName) {
            if (info == null) {
                return false;
            }
            if (checkName) {
                if (info.Name.Length < 5) {
                    return false;
                }
                if (info.Name.Substring(info.Name.Length - 4) != "Comm") {
                    return false;
                }
            }
            if (info.ReturnType.Name != "Result") {
                return false;
            }
            ParameterInfo[] parameters = info.GetParameters();
            bool allOk = true;
            if (parameters.Length != paramTypeNames.Length) {
                allOk = false;
            } else {
                for (var i = 0; i < parameters.Length; i++) {
                    if (parameters[i].ParameterType.Name != paramTypeNames[i]) {
                        allOk = false;
                        break;
                    }
                }
            }
            if (!allOk) {
                return false;
            }
            return true;
        }

        private bool addCommandToObject(object obj, string commandName, string methodName, IObjectFactory fact) {
            if (_commands == null) {
                SetupServerCommands(fact);
            }
            if (obj == null) {
                return false;
            }
            if (String.IsNullOrEmpty(commandName) || String.IsNullOrEmpty(methodName)) {
                return false;
            }
            Type objType = obj.GetType();
            MethodInfo info = objType.GetMethod(methodName);
            if (info == null) {
                return false;
            }
            if (!okMethodInfo(info, false)) {
                return false;
            }
            // A later registration of the same command replaces the earlier one, so the last type
            // in the factory's key order wins.
            if (_commands.ContainsKey(commandName)) {
                _commands.Remove(commandName);
            }
            CommandInfo newInfo = new CommandInfo();
            newInfo.CallingObj = obj;
            newInfo.CommandName = commandName;
            newInfo.MethodName = methodName;
            _commands[commandName] = newInfo;
            return true;
        }
    }

}
