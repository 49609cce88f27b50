// Replacement for Audit.Core (Audit.NET), which no registry here serves: only the members that
// 004_MiteVio calls. Own code, written from its callers.
using System;
using Newtonsoft.Json.Linq;

namespace Audit.Core
{
    /// <summary>An audited event: its type and when it started; the extra fields go beside these.</summary>
    public class AuditEvent
    {
        public string EventType { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        /// <summary>The event as JSON, with the extra fields of its scope at the top level.</summary>
        public string ToJson(object extraFields)
        {
            JObject json = JObject.FromObject(this);
            if (extraFields != null)
            {
                json.Merge(JObject.FromObject(extraFields));
            }

            return json.ToString(Newtonsoft.Json.Formatting.None);
        }
    }

    /// <summary>Where events are stored.</summary>
    public abstract class AuditDataProvider
    {
        public abstract object InsertEvent(AuditEvent auditEvent, object extraFields);
    }

    /// <summary>The global settings: the provider every scope writes to.</summary>
    public static class Configuration
    {
        public static AuditDataProvider DataProvider { get; set; }
    }

    /// <summary>How a scope is created; the arguments follow the order 004 passes them in.</summary>
    public class AuditScopeOptions
    {
        public AuditScopeOptions(string eventType = null, Func<object> target = null, object extraFields = null, AuditDataProvider dataProvider = null, object creationPolicy = null, bool isCreateAndSave = false, AuditEvent auditEvent = null, int skipExtraFrames = 0)
        {
            EventType = eventType;
            ExtraFields = extraFields;
            DataProvider = dataProvider;
            IsCreateAndSave = isCreateAndSave;
            AuditEvent = auditEvent;
        }

        public string EventType { get; set; }

        public object ExtraFields { get; set; }

        public AuditDataProvider DataProvider { get; set; }

        public bool IsCreateAndSave { get; set; }

        public AuditEvent AuditEvent { get; set; }
    }

    /// <summary>An audit scope: created with its options; saved at once when IsCreateAndSave, else on Dispose.</summary>
    public class AuditScope : IDisposable
    {
        private readonly AuditScopeOptions options;
        private readonly AuditDataProvider provider;
        private bool saved;

        private AuditScope(AuditScopeOptions options)
        {
            this.options = options;
            provider = options.DataProvider ?? Configuration.DataProvider;
            Event = options.AuditEvent ?? new AuditEvent();
            Event.EventType = options.EventType ?? Event.EventType;
            Event.StartDate = DateTime.UtcNow;
        }

        public AuditEvent Event { get; }

        public object EventId { get; private set; }

        public static AuditScope Create(AuditScopeOptions options)
        {
            AuditScope scope = new AuditScope(options);
            if (options.IsCreateAndSave)
            {
                scope.Save();
            }

            return scope;
        }

        public void Save()
        {
            if (saved)
            {
                return;
            }

            saved = true;
            Event.EndDate = DateTime.UtcNow;
            if (provider == null)
            {
                throw new InvalidOperationException("No audit data provider is configured.");
            }

            EventId = provider.InsertEvent(Event, options.ExtraFields);
        }

        public void Dispose()
        {
            Save();
        }
    }
}
