using System;

namespace CyneRex.TaskCore.Common.Interfaces
{
    /// <summary>
    /// Represents an integration settings interface.
    /// </summary>
    public interface IIntegrationSettings
    {
        /// <summary>
        /// Unlike the int? settings below, this Guid is not nullable, so it always holds a value.
        /// The int? settings can be null, which marks a value as not set and is distinct from zero.
        /// The interface fixes no unit or range for Timeout, so implementations must agree on
        /// these.
        /// </summary>
        Guid ProfileContainerId { get; set; }
        
        /// <summary>
        /// Gets or sets the number of tries.
        /// </summary>
        /// <value>
        /// The number of tries.
        /// </value>
        int? NumberOfTries { get; set; }

        /// <summary>
        /// Gets or sets the limit of active threads.
        /// </summary>
        /// <value>
        /// The limit of active threads.
        /// </value>
        int? LimitOfThreads { get; set; }

        /// <summary>
        /// Gets or sets the timeout value.
        /// </summary>
        /// <value>
        /// The timeout value.
        /// </value>
        int? Timeout { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of successful executions before stopping.
        /// </summary>
        /// <value>
        /// The maximum number of successful executions.
        /// </value>
        int? MaxNumOfSuccessStop { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of failed executions before stopping.
        /// </summary>
        /// <value>
        /// The maximum number of failed executions.
        /// </value>
        int? MaxNumOfFailStop { get; set; }
     
        /// <summary>
        /// Copies the settings from the specified settings object.
        /// </summary>
        /// <param name="set">The settings object to copy from.</param>
        void Copy(IIntegrationSettings set); 

        /// <summary>
        /// Converts the object to its string representation.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        string ToString();

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        object Clone();

        /// <summary>
        /// Loads the settings from the specified string.
        /// </summary>
        /// <param name="source">The string representation of the settings.</param>
        void LoadFromString(string source);
    }
}
