// A stand-in for Microsoft SQL Server for this project: what each PostgreSQL database needs so that translated
// T-SQL behaves as on SQL Server (schema dbo, case-insensitive text, bit from int, string +, helper functions).
using System;
using System.Collections.Generic;
using Npgsql;

namespace SqlServerStandIn
{
    static class PgSetup
    {
        public static string BaseConnectionString =
            Environment.GetEnvironmentVariable("SQLSTUB_PG") ?? "Host=127.0.0.1;Port=5432;Username=postgres;Password=postgres";

        public static string ConnectionString(string db) =>
            new NpgsqlConnectionStringBuilder(BaseConnectionString)
            { Database = db.ToLowerInvariant(), Pooling = false, Enlist = false, NoResetOnClose = true, CommandTimeout = 0, SearchPath = "dbo,public" }.ToString();

        /// <summary>
        /// tds.dateadd and tds.datediff treat any datepart they don't list as day, where SQL Server
        /// rejects an unknown datepart. tds.scope_identity returns lastval(), the last value taken
        /// from any sequence in this session, whereas SQL Server's SCOPE_IDENTITY covers only
        /// identity columns in the current scope. tds.tables and tds.columns show only schema dbo,
        /// unlike INFORMATION_SCHEMA, which shows every schema. tds.sys_objects lists only the dbo
        /// user tables, while SQL Server's sys.objects also lists views, procedures, constraints
        /// and other objects.
        /// </summary>
        const string Script = @"
CREATE SCHEMA IF NOT EXISTS dbo;
CREATE SCHEMA IF NOT EXISTS tds;
CREATE COLLATION IF NOT EXISTS tds.ci (provider = icu, locale = 'und-u-ks-level2', deterministic = false);
CREATE TABLE IF NOT EXISTS tds.names (lname text PRIMARY KEY, name text NOT NULL);
CREATE TABLE IF NOT EXISTS tds.loaded (file text, at timestamp DEFAULT now());
UPDATE pg_catalog.pg_cast SET castcontext = 'i' WHERE castsource = 'integer'::regtype AND casttarget = 'boolean'::regtype;
DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '+' AND oprleft = 'text'::regtype AND oprright = 'text'::regtype) THEN
    CREATE OPERATOR public.+ (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);
  END IF;
END $$;
CREATE OR REPLACE FUNCTION tds.dateadd(p text, n double precision, d timestamp) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $f$
  SELECT d + trunc(n) * CASE lower(p)
    WHEN 'year' THEN interval '1 year' WHEN 'yy' THEN interval '1 year' WHEN 'yyyy' THEN interval '1 year'
    WHEN 'quarter' THEN interval '3 months' WHEN 'qq' THEN interval '3 months' WHEN 'q' THEN interval '3 months'
    WHEN 'month' THEN interval '1 month' WHEN 'mm' THEN interval '1 month' WHEN 'm' THEN interval '1 month'
    WHEN 'week' THEN interval '7 days' WHEN 'wk' THEN interval '7 days' WHEN 'ww' THEN interval '7 days'
    WHEN 'hour' THEN interval '1 hour' WHEN 'hh' THEN interval '1 hour'
    WHEN 'minute' THEN interval '1 minute' WHEN 'mi' THEN interval '1 minute' WHEN 'n' THEN interval '1 minute'
    WHEN 'second' THEN interval '1 second' WHEN 'ss' THEN interval '1 second' WHEN 's' THEN interval '1 second'
    WHEN 'millisecond' THEN interval '1 millisecond' WHEN 'ms' THEN interval '1 millisecond'
    ELSE interval '1 day' END $f$;
CREATE OR REPLACE FUNCTION tds.datediff(p text, a timestamp, b timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $f$
  SELECT CAST(CASE
    WHEN lower(p) IN ('year','yy','yyyy') THEN date_part('year', b) - date_part('year', a)
    WHEN lower(p) IN ('quarter','qq','q') THEN (date_part('year', b) - date_part('year', a)) * 4 + date_part('quarter', b) - date_part('quarter', a)
    WHEN lower(p) IN ('month','mm','m') THEN (date_part('year', b) - date_part('year', a)) * 12 + date_part('month', b) - date_part('month', a)
    WHEN lower(p) IN ('week','wk','ww') THEN (CAST(b AS date) - CAST(a AS date) + CAST(date_part('dow', a) AS integer) - CAST(date_part('dow', b) AS integer)) / 7
    WHEN lower(p) IN ('hour','hh') THEN (CAST(b AS date) - CAST(a AS date)) * 24 + date_part('hour', b) - date_part('hour', a)
    WHEN lower(p) IN ('minute','mi','n') THEN ((CAST(b AS date) - CAST(a AS date)) * 24 + date_part('hour', b) - date_part('hour', a)) * 60 + date_part('minute', b) - date_part('minute', a)
    WHEN lower(p) IN ('second','ss','s') THEN date_part('epoch', date_trunc('second', b)) - date_part('epoch', date_trunc('second', a))
    WHEN lower(p) IN ('millisecond','ms') THEN round((date_part('epoch', b) - date_part('epoch', a)) * 1000)
    ELSE CAST(b AS date) - CAST(a AS date) END AS integer) $f$;
CREATE OR REPLACE FUNCTION tds.emptyas(x anyelement) RETURNS anyelement LANGUAGE plpgsql IMMUTABLE AS $f$
  BEGIN IF pg_typeof(x) IN ('timestamp'::regtype, 'timestamptz'::regtype, 'date'::regtype) THEN RETURN '1900-01-01'; END IF; RETURN ''; END $f$;
CREATE OR REPLACE FUNCTION tds.toxml(doc text) RETURNS xml LANGUAGE sql IMMUTABLE AS $f$
  SELECT CASE WHEN doc IS NULL OR btrim(doc) = '' THEN NULL
    ELSE XMLPARSE(DOCUMENT regexp_replace(regexp_replace(doc COLLATE ""default"", '^\s*<\?xml[^>]*\?>', ''), '\sxmlns=""[^""]*""', '', 'g')) END $f$;
CREATE OR REPLACE FUNCTION tds.xmlvalue(doc text, path text) RETURNS text LANGUAGE sql IMMUTABLE AS $f$
  SELECT x.v FROM XMLTABLE('/' PASSING tds.toxml(doc) COLUMNS v text PATH path) AS x $f$;
CREATE OR REPLACE FUNCTION tds.scope_identity() RETURNS numeric(38,0) LANGUAGE plpgsql VOLATILE AS $f$
  BEGIN RETURN lastval(); EXCEPTION WHEN others THEN RETURN NULL; END $f$;
CREATE OR REPLACE FUNCTION tds.spell(n text) RETURNS text LANGUAGE sql STABLE AS $f$
  SELECT coalesce((SELECT name FROM tds.names WHERE lname = n), n) $f$;
DROP VIEW IF EXISTS tds.tables, tds.columns, tds.sys_objects, tds.sys_tables, tds.sys_databases;
CREATE VIEW tds.tables AS
  SELECT CAST(current_database() AS text) AS table_catalog, CAST(table_schema AS text) COLLATE tds.ci AS table_schema, tds.spell(table_name) COLLATE tds.ci AS table_name,
    CASE table_type WHEN 'BASE TABLE' THEN 'BASE TABLE' ELSE 'VIEW' END AS table_type
  FROM information_schema.tables WHERE table_schema = 'dbo';
CREATE VIEW tds.columns AS
  SELECT CAST(current_database() AS text) AS table_catalog, CAST(table_schema AS text) COLLATE tds.ci AS table_schema, tds.spell(table_name) COLLATE tds.ci AS table_name,
    tds.spell(column_name) COLLATE tds.ci AS column_name, CAST(ordinal_position AS integer) AS ordinal_position, column_default,
    CAST(is_nullable AS text) AS is_nullable, CAST(data_type AS text) AS data_type
  FROM information_schema.columns WHERE table_schema = 'dbo';
CREATE VIEW tds.sys_tables AS
  SELECT tds.spell(c.relname) COLLATE tds.ci AS name, CAST(c.oid AS bigint) AS object_id, 1 AS schema_id, 'U' AS type
  FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace WHERE n.nspname = 'dbo' AND c.relkind = 'r';
CREATE VIEW tds.sys_objects AS SELECT name, object_id, schema_id, type FROM tds.sys_tables;
CREATE VIEW tds.sys_databases AS
  SELECT CAST(datname AS text) COLLATE tds.ci AS name, CAST(oid AS bigint) AS database_id FROM pg_database WHERE NOT datistemplate;
";

        const string Version = "stand-in 4"; // raise when Script changes: databases are brought up to date on connect
        static readonly HashSet<string> ready = new HashSet<string>();

        /// <summary>Makes sure the database carries the stand-in's helpers; run once per database and process.</summary>
        public static void Ensure(NpgsqlConnection c)
        {
            lock (ready)
            {
                if (ready.Contains(c.Database)) return;
                using (var cmd = new NpgsqlCommand("SELECT coalesce(obj_description(CAST(to_regnamespace('tds') AS oid), 'pg_namespace'), '') = '" + Version + "'", c))
                    if (!(bool)cmd.ExecuteScalar())
                        using (var s = new NpgsqlCommand(Script + $"COMMENT ON SCHEMA tds IS '{Version}'; ALTER DATABASE \"{c.Database}\" SET search_path = dbo, public;", c)) s.ExecuteNonQuery();
                ready.Add(c.Database);
            }
        }

        /// <summary>Creates a PostgreSQL database for CREATE DATABASE (or the loader) and prepares it.</summary>
        public static void CreateDatabase(string name, bool ifMissing)
        {
            string db = name.ToLowerInvariant();
            using (var c = new NpgsqlConnection(ConnectionString("postgres")))
            {
                c.Open();
                using (var q = new NpgsqlCommand("SELECT 1 FROM pg_database WHERE datname = @d", c))
                {
                    q.Parameters.AddWithValue("d", db);
                    if (q.ExecuteScalar() != null) { if (ifMissing) return; throw new Exception($"Database '{name}' already exists. Choose a different database name."); }
                }
                using (var cmd = new NpgsqlCommand($"CREATE DATABASE \"{db.Replace("\"", "")}\" TEMPLATE template0 ENCODING 'UTF8'", c)) cmd.ExecuteNonQuery();
            }
            lock (ready) ready.Remove(db);
            using (var d = new NpgsqlConnection(ConnectionString(db))) { d.Open(); Ensure(d); }
        }

        public static void DropDatabase(string name)
        {
            string db = name.ToLowerInvariant();
            using (var c = new NpgsqlConnection(ConnectionString("postgres")))
            {
                c.Open();
                using (var cmd = new NpgsqlCommand($"DROP DATABASE IF EXISTS \"{db.Replace("\"", "")}\" WITH (FORCE)", c)) cmd.ExecuteNonQuery();
            }
            lock (ready) ready.Remove(db);
        }
    }
}
