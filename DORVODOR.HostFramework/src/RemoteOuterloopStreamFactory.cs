/*
 * Serves RemoteOuterloopStreams to remoting callers, one per creation slot, and reuses them across
 * runs. Each new stream gets its own ResultWriter with the stress config attached, a committer
 * named by the slot index, and the marginer's metadata and columns. Reset rewinds the slot index
 * so the next CreateObject calls return existing streams in order. UpdateColumns copies the
 * marginer's current values into every writer, and FinalizeStreams commits every writer.
 */
namespace DORVODOR.HostFramework
{
   using DORVODOR.Remoting;
   using System.Collections.Generic;
   using DORVODOR.ResultsService;
   using System;
   using System.Windows.Forms;
   using System.Linq;
   using DORVODOR.ConfigService;
   /// <summary>
   /// Serves RemoteOuterloopStreams, instantiated through remoting.
   /// </summary>
   public class RemoteOuterloopStreamFactory:IRemotableFactory, System.IDisposable
   {
      private List<ResultWriter> _resultsWriters = new List<ResultWriter>();
      private List<RemoteOuterloopStream> _outerloopStreams = new List<RemoteOuterloopStream>();
      private CommitterFactory _committerFactory;
      private IMarginer _marginer;
      private IResultsService _resultsService;
      private Dictionary<string, string> _columns;
      private Dictionary<string, string> _metadata;
      /// <summary>
      /// Next slot to serve; a new stream is made only when it equals _outerloopStreams.Count.
      /// </summary>
      private int _current_index = 0;
      private IConfig _configAttachment;

      public RemoteOuterloopStreamFactory(CommitterFactory cf, IMarginer marginer, IConfig configToAttach)
      {
         _committerFactory = cf;
         _marginer = marginer;
         _configAttachment = configToAttach;

         ExtractColumnNames();
         ExtractMetadata();
      }

      public Remotable CreateObject(object[] args)
      {
         RemoteOuterloopStream r;
         // Example: after two streams and a Reset, calls one and two return the existing streams
         // and call three makes a new one with index 2.
         if (_outerloopStreams.Count == _current_index)
            r = MakeStream();
         else
            r = _outerloopStreams[_current_index];

         _current_index++;
         return r;
      }

      public void Reset()
      {
         _current_index = 0;
      }

      public void UpdateColumns()
      {
         ExtractColumnValues();
         foreach (ResultWriter rw in _resultsWriters)
            ApplyColumnValues(rw);
      }

      private void ApplyColumnValues(ResultWriter rw)
      {
         // Every marginer column, empty names included, is queried for its current value and set
         // on the writer.
         foreach (string i in _marginer.GetColumns().Cast<string>())
            rw.SetColumnValue(i, _marginer.GetValue(i));
      }

      public void FinalizeStreams()
      {
         foreach (ResultWriter rw in _resultsWriters)
            rw.Commit();
      }

      private RemoteOuterloopStream MakeStream()
      {
         ResultWriter rw = MakeResultsWriter();
         rw.AttachConfig("stress", _configAttachment);

         // Runs before CreateObject increments the index, so the first stream's committer gets id
         // "0".
         ICommitter committer = _committerFactory.MakeCommitter(_current_index.ToString());
         rw.AddCommitter(committer);

         RemoteOuterloopStream stream = new RemoteOuterloopStream(rw);
         // Metadata and column names are written before values are applied, so every non-empty
         // column exists when SetColumnValue runs.
         AddColumns(stream);
         ApplyColumnValues(rw);

         _outerloopStreams.Add(stream);
         return stream;
      }

      private ResultWriter MakeResultsWriter()
      {
         // The results service is looked up once and reused for later writers.
         if (_resultsService == null)
         {
            ServiceFactory sFactory = new ServiceFactoryClass();
            _resultsService = (IResultsService)sFactory.GetService("results");
         }
         ResultWriter rw = (ResultWriter)_resultsService.MakeWriter();
         _resultsWriters.Add(rw);
         return rw;
      }

      private void AddColumns(RemoteOuterloopStream stream)
      {
         stream.WriteMetadata(_metadata, new List<string>(_columns.Keys));
      }

      private void ExtractMetadata()
      {
         _metadata = new Dictionary<string, string>();
         // Metadata is read once at construction; later changes in the marginer do not reach
         // streams made afterward.
         foreach (string i in _marginer.GetMetadataKeys().Cast<string>() )
         {
            _metadata[i] = _marginer.GetValue(i);
         }
      }

      private void ExtractColumnNames()
      {
         _columns = new Dictionary<string, string>();
         foreach (string i in _marginer.GetColumns().Cast<string>())
         {
            // Empty column names are skipped here and in ExtractColumnValues.
            if (i != string.Empty)
            _columns[i] = string.Empty;
         }
      }

      private void ExtractColumnValues()
      {
         foreach (string i in _marginer.GetColumns().Cast<string>())
         {
            if (i != string.Empty)
            _columns[i] = _marginer.GetValue(i);
         }
      }

      public void Dispose()
      {
         // Only references are dropped; writers are not committed here, so FinalizeStreams must
         // come first if their data should be committed.
         _columns = null;
         _committerFactory = null;
         _configAttachment = null;
         _current_index = 0;
         _marginer = null;
         _metadata = null;
         _outerloopStreams = null;
         _resultsService = null;
         _resultsWriters = null;
      }
   }
}
