/*
 * Stand-in for the RIMBITS background-transfer library (its Job and JobState), which the update
 * library's UpdateJob wraps. A job has a name, a description and a state; a failed job keeps the
 * error text it failed with.
 */
using Net.Torrora.RIMBITS.Model;

namespace Net.Torrora.RIMBITS.Model
{
    public enum JobState
    {
        Queued,
        Transferring,
        Transferred,
        Cancelled,
        Failed
    }
}

namespace Net.Torrora.RIMBITS
{
    public class Job
    {
        private string _error;

        public Job(string name, string description)
        {
            Name = name;
            Description = description;
            State = JobState.Queued;
        }

        public string Name { get; private set; }
        public string Description { get; private set; }
        public JobState State { get; set; }

        public string StateName
        {
            get { return State.ToString(); }
        }

        public void Fail(string error)
        {
            _error = error;
            State = JobState.Failed;
        }

        public string GetError()
        {
            return State == JobState.Failed ? _error : null;
        }
    }
}
