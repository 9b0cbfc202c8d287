/*
 * Gives each active experiment its own outer-loop stream factory and then drives all of them
 * together. AttachStreams must come after CommitterFactoryFactory is set, since each factory is
 * built from a committer factory named after its experiment; inactive experiments get none.
 * UpdateOuterColumns and FinalizeOuterloopStreams then forward to every attached factory, in
 * attach order.
 */
using System.Collections.Generic;
using System.Collections;

using System.Windows.Forms;

using DORVODOR.Configuration;
using DORVODOR.Remoting;
using DORVODOR.ResultsService;
using DORVODOR.NetExceptions;
using DORVODOR.CoreLib;
using DORVODOR.CompressedStorage;

using DORVODOR;

using Utility;
using DORVODOR.ConfigService;


namespace DORVODOR.HostFramework
{
    class OuterloopStreams
    {
        IMarginer _marginer;
        /// <summary>
        /// Every factory made by AttachStreams, kept so updates and finalization reach all of them;
        /// calling AttachStreams again adds more rather than replacing. All of them share the one
        /// marginer.
        /// </summary>
        List<RemoteOuterloopStreamFactory> _outerloopfactores = new List<RemoteOuterloopStreamFactory>();
        public CommitterFactoryFactory CommitterFactoryFactory { private get; set; }

        public OuterloopStreams(IMarginer marginer)
        {
            _marginer = marginer;
        }

        public void AttachStreams(IEnumerable<Experiment> experiments)
        {
            foreach (var exp in experiments)
            {
                if (exp.Active)
                {
                    var roslfactory = MakeOuterloopStreamFactory(exp.Name, exp.FullConfig);
                    _outerloopfactores.Add(roslfactory);
                    exp.OuterloopStreamFactory = roslfactory;
                }
            }
        }
        public void UpdateOuterColumns()
        {
            foreach (var roslfactory in _outerloopfactores)
            {
                roslfactory.UpdateColumns();
            }
        }

        public virtual void FinalizeOuterloopStreams()
        {
            foreach (var roslfactory in _outerloopfactores)
            {
                roslfactory.FinalizeStreams();
            }
        }

        private RemoteOuterloopStreamFactory MakeOuterloopStreamFactory(string expName, IConfig stressConfig)
        {
            return new RemoteOuterloopStreamFactory(CommitterFactoryFactory.MakeCommitterFactory(expName), _marginer, stressConfig);
        }
    }

}
