using System;
using Net.Torrora.RIMBITS;
using Net.Torrora.RIMBITS.Model;

namespace Net.Torrora.AutoUpdateLib.Model
{
	/// <summary>
	/// UpdateJob class defines a wrapper for the job object from RIMBITS.
	/// </summary>
	public class UpdateJob
	{
		private readonly String name;
		private readonly String description;
		private readonly String status;
		private readonly String message;
		private readonly bool error;

		/// <summary>
		/// UpdateJob Contructor.
		/// </summary>
		/// <param name="job">Job object from RIMBITS.</param>
		protected internal UpdateJob(Job job)
		{
			name = job.Name;
			description = job.Description;
			status = job.StateName;
			if (job.State == JobState.Failed)
			{
				message = job.GetError();
				error = true;
			}
			else
			{
				error = false;
			}
		}

		/// <summary>
		/// Gets the name of the job object.
		/// </summary>
		public String Name
		{
			get
			{
				return name;
			}
		}

		/// <summary>
		/// Gets the announcement text that would be shown in TORRORA Network Operations Center.
		/// </summary>
		public String Description
		{
			get
			{
				return description;
			}
		}

		/// <summary>
		/// Gets the status of the job.
		/// </summary>
		public String Status
		{
			get
			{
				return status;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the status of the job was "Failed".
		/// </summary>
		public bool Error
		{
			get
			{
				return error;
			}
		}

		/// <summary>
		/// Gets a value indicating that error message from the job, if any.
		/// </summary>
		public String ErrorMessage
		{
			get
			{
				return message;
			}
		}
	}
}
