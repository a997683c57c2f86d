/*
 * Reads the command line and, when an instance already runs, hands the request to it over the
 * PDAlias pipe (the client side of PDAliasServerModel, hosted by TopPage).
 * Forms: /StartUp, /AdminMode, /DebugMode, /RestoreDefault:ALL|UiNNNN, Get|Set|Post UiNNNN args...,
 * Default UiNNNN, DefaultAll, On [/mi,si,ui], Off, Toast class title message. No argument is None.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;

namespace Dashboard
{
    /// <summary>
    /// The constructor parses args once into Command, SubCommand and CommandArgs; Communicate then
    /// forwards them and stores the reply in ExitCode.
    /// </summary>
    public class PDAliasClientModel
    {
        public enum Commands
        {
            None,
            StartUp,
            Toast,
            Off,
            Post,
            Debug,
            Admin,
            Default,
            DefaultAll,
            Get,
            Set,
            On,
        }

        /// <summary>
        /// Stays None for an empty command line or for a first argument that matches no form.
        /// </summary>
        public Commands Command { get; private set; } = Commands.None;

        public string SubCommand { get; private set; }

        /// <summary>
        /// Never null: it stays empty unless Toast or a targeted command supplies trailing
        /// arguments.
        /// </summary>
        public string[] CommandArgs { get; private set; } = new string[0];

        public int ExitCode { get; private set; }

        public PDAliasClientModel(string[] args)
        {
            string first = args.FirstOrDefault();
            if (first == null)
            {
                return;
            }

            // The admin, debug and restore-default forms are matched ignoring case against App
            // constants, and are checked before the generic enum parse.
            if (string.Compare(first, App.ADMIN_MODE, true) == 0)
            {
                Command = Commands.Admin;
            }
            else if (string.Compare(first, App.DEBUG_MODE, true) == 0)
            {
                Command = Commands.Debug;
            }
            else if (first.StartsWith(App.RESTORE_DEFAULT_MODE, StringComparison.OrdinalIgnoreCase))
            {
                // The text after the App.RESTORE_DEFAULT_MODE prefix becomes the target. An empty
                // remainder is kept as an empty string, not null, so the ALL check below leaves it
                // as Default.
                SubCommand = first.Substring(App.RESTORE_DEFAULT_MODE.Length);
                Command = Commands.Default;
            }
            else if (Enum.TryParse(first.TrimStart('/', '-'), true, out Commands command) && Enum.IsDefined(typeof(Commands), command))
            {
                Command = command;
                switch (command)
                {
                    // Toast takes every following argument, which is the class, title and message.
                    case Commands.Toast:
                        CommandArgs = args.Skip(1).ToArray();
                        break;
                    case Commands.Get:
                    case Commands.Set:
                    case Commands.Post:
                    case Commands.Default:
                    case Commands.On:
                        // The second argument is the target and the rest are its arguments; a
                        // missing target leaves SubCommand null.
                        SubCommand = args.ElementAtOrDefault(1);
                        CommandArgs = args.Skip(2).ToArray();
                        break;
                }
            }

            // Default with no target, or with target ALL in any case, becomes DefaultAll with
            // SubCommand "ALL"; a typed DefaultAll is normalized the same way.
            if ((Command == Commands.Default || Command == Commands.DefaultAll) && (SubCommand == null || string.Compare(SubCommand, "ALL", true) == 0))
            {
                Command = Commands.DefaultAll;
                SubCommand = "ALL";
            }
        }

        /// <summary>
        /// Sends the request to the running instance. False when none answers, and for the admin
        /// and debug starts, which must run their own instance.
        /// </summary>
        public bool Communicate()
        {
            if (Command == Commands.Admin || Command == Commands.Debug)
            {
                return false;
            }

            // A new factory is made on each call, and the finally block aborts it whether the call
            // succeeded or threw.
            var factory = new ChannelFactory<IPDAliasContract>(new NetNamedPipeBinding(), new EndpointAddress("net.pipe://localhost/PDAlias"));
            try
            {
                IPDAliasContract channel = factory.CreateChannel();
                // Exists is the first call over the pipe. With no listening instance the call
                // throws, and the catch returns false.
                if (!channel.Exists())
                {
                    return false;
                }

                switch (Command)
                {
                    case Commands.Off:
                        ExitCode = channel.Close();
                        break;
                    case Commands.Default:
                        ExitCode = channel.Default(SubCommand);
                        break;
                    case Commands.DefaultAll:
                        ExitCode = channel.DefaultAll();
                        break;
                    case Commands.Get:
                    case Commands.Set:
                    case Commands.Post:
                        // The command name is sent as its enum text (Get, Set or Post), together
                        // with the target and arguments.
                        ExitCode = channel.Command(Command.ToString(), SubCommand, CommandArgs);
                        break;
                    default:
                        // StartUp, None, Toast and On without a target all just bring the running
                        // window forward.
                        if (Command == Commands.On && !string.IsNullOrEmpty(SubCommand))
                        {
                            // Strips one leading / or - and splits on commas, e.g. "/a,b" gives
                            // "a" and "b" with a null third name. Only Navigate's result is kept
                            // in ExitCode.
                            string[] options = Regex.Replace(SubCommand, @"^[/-](.*)$", "$1").Split(',');
                            channel.Foreground();
                            ExitCode = channel.Navigate(options.ElementAtOrDefault(0), options.ElementAtOrDefault(1), options.ElementAtOrDefault(2));
                        }
                        else
                        {
                            ExitCode = channel.Foreground();
                        }
                        break;
                }
                // True means the running instance took the request, whatever ExitCode it returned.
                return true;
            }
            catch (Exception)
            {
                // Any failure, including no running instance, reads as not delivered.
                return false;
            }
            finally
            {
                factory.Abort();
            }
        }
    }
}
