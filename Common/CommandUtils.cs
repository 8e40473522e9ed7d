/*
 * Turns a list of commands into text and back. SerializeCommands writes one line per command, with
 * the escaped name followed by its escaped key/value pairs. DeserializeCommands splits on the same
 * separators and unescapes them. Escaping is what makes the split work.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Domain;

namespace Common
{
    /// <summary>
    /// Text form of the commands sent to the server: one command a line, "Name?key=val&amp;key=val", each part URL-escaped.
    /// </summary>
    public static class CommandUtils
    {
        public static string SerializeCommands(IList<Command> commands)
        {
            if (commands == null) return string.Empty;

            StringBuilder sb = new StringBuilder();
            foreach (Command comm in commands)
            {
                if (comm == null) continue;
                // A newline is added only between commands, so no empty line comes first. Null
                // commands are skipped.
                if (sb.Length > 0) sb.Append('\n');
                sb.Append(Uri.EscapeDataString(comm.Name ?? string.Empty));
                // Pairs are taken by index, so extra keys or values past the shorter list are
                // dropped.
                for (int i = 0; i < comm.Keys.Count && i < comm.Vals.Count; i++)
                {
                    sb.Append(i == 0 ? '?' : '&');
                    // EscapeDataString encodes '?', '&', '=' and newlines, so none of these appear
                    // inside a name, key or value.
                    sb.Append(Uri.EscapeDataString(comm.Keys[i])).Append('=').Append(Uri.EscapeDataString(comm.Vals[i] ?? string.Empty));
                }
            }
            return sb.ToString();
        }

        public static IList<Command> DeserializeCommands(string data)
        {
            IList<Command> commands = new List<Command>();
            if (string.IsNullOrEmpty(data)) return commands;

            foreach (string line in data.Split('\n'))
            {
                if (string.IsNullOrEmpty(line)) continue;
                // Only parts[0] and parts[1] are read. Because of the escaping, a serialized line
                // has at most one '?'.
                string[] parts = line.Split('?');
                Command comm = new Command();
                comm.Name = Uri.UnescapeDataString(parts[0]);
                if (parts.Length > 1)
                {
                    foreach (string pair in parts[1].Split('&'))
                    {
                        string[] kv = pair.Split('=');
                        // A pair without '=' becomes the key with an empty value.
                        comm.SetVar(Uri.UnescapeDataString(kv[0]), kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : string.Empty);
                    }
                }
                commands.Add(comm);
            }
            return commands;
        }
    }
}
