// Stands in for the HCS framework's torneTec message handler: messages are written to standard error.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using torneTec.Common.MessageHandler.Message;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// How grave a message is.
    /// </summary>
    public enum Severity
    {
        /// <summary>
        /// An error.
        /// </summary>
        Error
    }

    /// <summary>
    /// What a message's dialog shows.
    /// </summary>
    [Flags]
    public enum DialogFormat
    {
        /// <summary>
        /// The message code.
        /// </summary>
        MessageCode = 1,

        /// <summary>
        /// The full name of the message's class.
        /// </summary>
        ClassFullName = 2
    }

    /// <summary>
    /// The base of every message.
    /// </summary>
    public abstract class BaseMessage
    {
        private Severity severity;
        private string moduleName;
        private int mainModuleNumber;
        private int subModuleNumber;
        private int messageCode;
        private DialogFormat dialogFormat;
        private List<object> parameters = new List<object>();

        /// <summary>
        /// Creates a message of this severity.
        /// </summary>
        protected BaseMessage(Severity severity)
        {
            this.severity = severity;
        }

        /// <summary>
        /// Gets the severity.
        /// </summary>
        public Severity Severity
        {
            get { return this.severity; }
        }

        /// <summary>
        /// Gets or sets the name of the module that sends the message.
        /// </summary>
        public string ModuleName
        {
            get { return this.moduleName; }
            set { this.moduleName = value; }
        }

        /// <summary>
        /// Gets or sets the main module number.
        /// </summary>
        public int MainModuleNumber
        {
            get { return this.mainModuleNumber; }
            set { this.mainModuleNumber = value; }
        }

        /// <summary>
        /// Gets or sets the sub module number.
        /// </summary>
        public int SubModuleNumber
        {
            get { return this.subModuleNumber; }
            set { this.subModuleNumber = value; }
        }

        /// <summary>
        /// Gets or sets the message code.
        /// </summary>
        public int MessageCode
        {
            get { return this.messageCode; }
            set { this.messageCode = value; }
        }

        /// <summary>
        /// Gets or sets what the message's dialog shows.
        /// </summary>
        public DialogFormat DialogFormat
        {
            get { return this.dialogFormat; }
            set { this.dialogFormat = value; }
        }

        /// <summary>
        /// Gets the message's parameters.
        /// </summary>
        public IList<object> Parameters
        {
            get { return this.parameters; }
        }

        /// <summary>
        /// Adds a parameter to the message.
        /// </summary>
        protected void AddParameter(object parameter)
        {
            this.parameters.Add(parameter);
        }
    }
}

namespace torneTec.Common.MessageHandler.Message
{
    /// <summary>
    /// Writes a message as one line of text.
    /// </summary>
    public static class MessageText
    {
        /// <summary>
        /// Gives severity, module name and numbers, message code, class name and parameters.
        /// </summary>
        public static string Format(BaseMessage message)
        {
            StringBuilder text = new StringBuilder();
            text.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} {2}.{3} code {4} {5}:", message.Severity, message.ModuleName,
                message.MainModuleNumber, message.SubModuleNumber, message.MessageCode, message.GetType().FullName);
            foreach (object parameter in message.Parameters)
            {
                text.Append(' ').Append(parameter);
            }
            return text.ToString();
        }
    }
}

namespace torneTec.Common.MessageHandler.MessageWrapper
{
    /// <summary>
    /// Submits messages on behalf of a module.
    /// </summary>
    public class MessageWrapper : IDisposable
    {
        private string submitter;

        /// <summary>
        /// Creates a wrapper for the submitting module.
        /// </summary>
        public MessageWrapper(int mainModuleNo, int subModuleNo, string moduleString)
        {
            this.submitter = string.Format(CultureInfo.InvariantCulture, "[{0} {1}.{2}]", moduleString, mainModuleNo, subModuleNo);
        }

        /// <summary>
        /// Writes the message to standard error.
        /// </summary>
        public void Submit(BaseMessage message)
        {
            Console.Error.WriteLine(this.submitter + " " + MessageText.Format(message));
        }

        /// <summary>
        /// Ends the submission.
        /// </summary>
        public void Dispose()
        {
            Console.Error.Flush();
        }
    }
}
