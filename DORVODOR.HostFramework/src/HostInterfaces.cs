using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DORVODOR.ConfigService;

namespace DORVODOR.HostFramework
{
    /// <summary>
    /// Returns a new control each time it is called.
    /// </summary>
    public delegate System.Windows.Forms.UserControl CreateInstanceCall();

    //Factory building a host UI
    public interface IHostUIFactory
    {
        //type of UI, example: graph, data set
        string Type { get; }

        //usage path
        string Path { set; }

        //host that the UI will AttachUIToHost(..., this);
        IHostUIRegistration Host { set; }

        //experiment that a given instance of the UI is associated with.
        Experiment Experiment { set; }

        //config to use to determine what configuration to load if any
        IConfig Config { set; }

        //returns a new instance of a host UI
        UserControl CreateInstance();
    }

    //used to register a host UI to a host UI for use by users
    public interface IHostUIRegistration
    {
        void AttachUIToHost(UserControl ui, string name, Experiment OriginatingExperiment);
    }

	/// <summary>
	/// Fills the given config, and GetModifiedValues names the keys whose values were changed.
	/// </summary>
	public interface IConfigValuePopulator
	{
		void PopulateConfig(IConfig configtopopulate);
		List<string> GetModifiedValues();
	}
}
