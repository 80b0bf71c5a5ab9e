/*
 * Base for installer custom-action steps: Run brackets the derived class's RunExtended with start
 * and end notifications to the sequence and the project hooks, each keyed by a class name taken
 * from ToString.
 */
using System;

namespace SetupDll
{
	/// <summary>
	/// Abstract, base class for custom action classes. Common methods are defined here. Abstract methods to be
	/// overridden are defined here.
	/// </summary>
	public abstract class Step: IStep
	{
		// Member Vars
		protected IProperties	   _iProperties;
		
		public ISequence		   _iSequence;
		
		protected IProjectHooks    _iProjectHooks;

		protected string		   _className;

		//////////////////////////////////////////////////////////////////

		protected Step (IProperties iProperties, ISequence iSequence, IProjectHooks iProjectHooks)
		{
			_iProperties = iProperties;
			_iSequence = iSequence;
			_iProjectHooks = iProjectHooks;
			// ToString gives the full type name, so "SetupDll.PostChainStep" splits into two parts
			// and index 1 yields "PostChainStep".
			string [] str = ToString().Split(Convert.ToChar("."));
			_className = str[1];
		}


		//////////////////////////////////////////////////////////////////
		public virtual void Run()
		{
			// The notifications nest: sequence start, hooks start, then the work, then hooks end,
			// then sequence end. If RunExtended throws, neither end notification is sent.
			_iSequence.TriggerStepStart(_className);
			_iProjectHooks.StepStart(_className);

			RunExtended();

			_iProjectHooks.StepEnd(_className);
			_iSequence.TriggerStepEnd(_className);
		}
		//////////////////////////////////////////////////////////////////
		protected abstract void RunExtended();
	}
}
