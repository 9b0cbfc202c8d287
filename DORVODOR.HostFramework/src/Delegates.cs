/*
 * Declares delegate types for passing table columns and rows, whole or single metadata entries, an
 * error message, and a named event with its arguments.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DORVODOR.HostFramework
{
    public delegate void SetColumnsDelegate(List<string> columns);
    public delegate void AppendRowDelegate(List<string> row);
    public delegate void SetMetadataDelegate(Dictionary<string, string> metadata);
    public delegate void SetSingleMetadataDelegate(string key, string value);

    delegate void ShowMsg(String errorMessage);

    delegate void RaiseEventDelegate(string eventName, IEnumerable<object> args);
}
