/*
 * Reads the database's column and primary-key schema into one DsTable per user table, then writes
 * C# source code for each table. The constructor does all the schema reading, first the table
 * names and then one RecordProperty per column, so later calls work from memory only.
 * GenerateEntities first applies a semicolon-separated config file that can rename, retype, set
 * defaults for or discard columns. It then writes two files per table: an entity file with a
 * data-item class and a record class, and a TableFactory file describing the table and its SQL.
 * Each output file replaces any earlier one and is left read-only.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using LorleVel;

namespace MeldaVex.DBConnection
{
    public class EntityGenerator : IEntityGenerator
    {
        /// <summary>
        /// Holds one entry per distinct table name, in the order the names first appear in the
        /// Columns schema; each entry holds its columns as RecordProperty objects.
        /// </summary>
        private readonly List<DsTable> tables = new List<DsTable>();


        public EntityGenerator(IDataConnection conn)
        {
            // The Columns schema is fetched once and used twice: for the table list and for every
            // table's fields.
            var schema = conn.GetSchema("Columns");
            LoadTables(schema);

            var schemaKeys = conn.GetSchema("PrimaryKeys");
            var primaryKeys = LoadPrimaryKeys(schemaKeys);

            // Tables must be loaded before this loop, because LoadFields fills only tables already
            // in the list. Each call scans all schema rows, so the cost grows with the number of
            // tables times the number of columns.
            foreach (DsTable t in tables)
            {
                LoadFields(schema, primaryKeys, t);
            }
        }


        public void GenerateEntities(string filePath, string configFile)
        {
            // The config is applied to every table before any file is written, so renames and
            // discards show up in both output files.
            ApplyConfigFile(configFile);

            foreach (DsTable table in tables)
            {
                // Each table yields two files in filePath; an exception while writing stops the
                // loop and leaves the later tables ungenerated.
                WriteEntityScript(table, filePath);
                WriteTableScript(table, filePath);
            }
        }


        public ISqlGenerator GetSqlGenerator(string tablename)
        {
            // Uses an exact, case-sensitive name match and returns null when no table has that
            // name.
            return tables.FirstOrDefault(p => p.Name.Equals(tablename));
        }


        /// <summary>
        /// Produces one pair of table name and column name per schema row, kept as raw cell
        /// objects; a key over several columns gives several pairs for the same table.
        /// </summary>
        private List<TwoObjects> LoadPrimaryKeys(DataTable schema)
        {
            var ret = new List<TwoObjects>();

            foreach (DataRow row in schema.Rows)
            {
                ret.Add(new TwoObjects { First = row["TABLE_NAME"], Second = row["COLUMN_NAME"] });
            }
            return ret;
        }


        /// <summary>
        /// Adds one RecordProperty per schema row of this table, in schema row order.
        /// </summary>
        private void LoadFields(DataTable schema, List<TwoObjects> primaryKeys, DsTable table)
        {
            foreach (DataRow row in schema.Rows)
            {
                if (row["TABLE_NAME"].Equals(table.Name))
                {
                    var sizeStr = row["COLUMN_SIZE"].ToString();
                    // An empty or DBNull size, whose ToString is empty, becomes 0; any other text
                    // must parse as an integer, or int.Parse throws.
                    var size = string.IsNullOrEmpty(sizeStr) ? 0 : int.Parse(sizeStr);
                    var fieldName = row["COLUMN_NAME"].ToString();
                    // A column counts as a key when any pair matches both the table and the column
                    // name, so every column of a composite key is marked.
                    var isKey = primaryKeys.FirstOrDefault(p => p.First.Equals(table.Name) && p.Second.Equals(fieldName)) != null;
                    // A column counts as nullable only when the IS_NULLABLE cell holds boolean
                    // true, and a non-empty COMPUTED_SOURCE marks a computed column.
                    table.Properties.Add(
                        new RecordProperty(
                            fieldName,
                            row["COLUMN_DATA_TYPE"].ToString(),
                            size,
                            row["DOMAIN_NAME"].ToString(),
                            isKey,
                            row["IS_NULLABLE"].Equals(true),
                            !string.IsNullOrEmpty(row["COMPUTED_SOURCE"].ToString()),
                            row["COLUMN_DEFAULT"].ToString()
                            ));
                }
            }
        }


        /// <summary>
        /// Each line is TABLE;FIELD;private name;entity type, with an optional fifth field for a
        /// default value. Lines with fewer than four fields, or lines naming an unknown table or
        /// field, are skipped without notice. Matching is exact and case-sensitive, and fields past
        /// the fifth are ignored. For example, "ORDERS;TOTAL;total;decimal;0m" gives that property
        /// the private name total, the type decimal and the default 0m.
        /// </summary>
        private void ApplyConfigFile(string configFile)
        {
            var lines = CyneVan.ReadToList(new FileInfo(configFile), null);
            foreach (var line in lines)
            {
                var sx = line.Split(';');
                if (sx.Length >= 4)
                {
                    var table = tables.FirstOrDefault(p => p.Name.Equals(sx[0]));
                    var prop = table?.Properties.FirstOrDefault(p => p.SqlFieldName.Equals(sx[1]));
                    if (prop != null)
                    {
                        // An entity type of "discard" removes the column from the table, so no
                        // code is generated for it; the assignments below then only touch the
                        // detached object.
                        if (sx[3].Equals("discard"))
                        {
                            table.Properties.Remove(prop);
                        }

                        prop.PrivateName = sx[2];
                        prop.EntityTypeName = sx[3];
                        if (sx.Length > 4)
                        {
                            // The default is kept as text and is written verbatim into the
                            // generated record constructor.
                            prop.DefaultValue = sx[4];
                        }
                    }
                }
            }
        }


        private void LoadTables(DataTable schema)
        {

            foreach (DataRow row in schema.Rows)
            {
                var tablename = row["TABLE_NAME"].ToString();
                // Names starting with RDB$ are Firebird system tables and get no entity.
                if (!tablename.StartsWith("RDB$"))
                {
                    // The Columns schema has one row per column, so each table name repeats; only
                    // its first occurrence adds a table.
                    if (tables.FirstOrDefault(p => p.Name.Equals(tablename)) == null)
                    {
                        tables.Add(new DsTable(tablename));
                    }
                }
            }
        }


        /// <summary>
        /// Writes a partial TableFactory class with GetTable, GetTable Fix and GetDsTable methods
        /// for this table. The Fix variant carries the table's SQL texts and parameter list as
        /// fixed values. The overloads that take a DbInfo pass their result through
        /// TableFactoryLegacy.ConvertTable.
        /// </summary>
        private void WriteTableScript(DsTable table, string filePath)
        {
            StringBuilder dsFile = new StringBuilder();
            dsFile.AppendLine("using System.Data;");
            dsFile.AppendLine("using QuaneNo.Base.TablesEnhanced;");
            dsFile.AppendLine("using MeldaVex.DBConnection;");
            dsFile.AppendLine();

            dsFile.AppendLine("namespace QuaneNo.Base");
            dsFile.AppendLine("{");
            dsFile.AppendLine("    public partial class TableFactory");
            dsFile.AppendLine("    {");

            // ============================================================
            // = GetTable XXX
            // ============================================================

            dsFile.AppendLine("        public static TableDescription GetTable" + table.GetRecordName() + "(DbInfo dbVersion)");
            dsFile.AppendLine("        {");
            dsFile.AppendLine("            return new TableDescription(\"" + table.GetRecordName() + "\")");
            dsFile.AppendLine("            {");
            dsFile.AppendLine("               SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion, GetDsTable" + table.GetRecordName() + "()),");
            dsFile.AppendLine("               AutoGenerateChangeSql = true");
            dsFile.AppendLine("            };");
            dsFile.AppendLine("        }");
            dsFile.AppendLine();

            dsFile.AppendLine("        public static TableDescription GetTable" + table.GetRecordName() + "()");
            dsFile.AppendLine("        {");
            dsFile.AppendLine("            return new TableDescription(\"" + table.GetRecordName() + "\")");
            dsFile.AppendLine("            {");
            dsFile.AppendLine("               SqlGenerator = GetDsTable" + table.GetRecordName() + "(),");
            dsFile.AppendLine("               AutoGenerateChangeSql = true");
            dsFile.AppendLine("            };");
            dsFile.AppendLine("        }");
            dsFile.AppendLine();

            // ============================================================
            // = GetTable XXXFix
            // ============================================================

            dsFile.AppendLine("        public static TableDescription GetTable" + table.GetRecordName() + "Fix(DbInfo dbVersion)");
            dsFile.AppendLine("        {");
            dsFile.AppendLine("            return TableFactoryLegacy.ConvertTable(dbVersion, GetTable" + table.GetRecordName() + "());");
            dsFile.AppendLine("        }");
            dsFile.AppendLine();

            dsFile.AppendLine("        public static TableDescription GetTable" + table.GetRecordName() + "Fix()");
            dsFile.AppendLine("        {");
            dsFile.AppendLine("            TableDescription td = new TableDescription(\"" + table.GetRecordName() + "\")");
            dsFile.AppendLine("            {");
            // The SQL is taken from the DsTable at generation time and embedded in verbatim string
            // literals, so the generated code does not build it at run time.
            dsFile.AppendLine("                SqlSelect = @\"" + table.GetSqlSelect() + "\",");
            dsFile.AppendLine("                SqlInsert = @\"" + table.GetSqlInsert() + "\",");
            dsFile.AppendLine("                SqlUpdate = @\"" + table.GetSqlUpdate() + "\",");
            dsFile.AppendLine("                SqlDelete = @\"" + table.GetSqlDelete() + "\",");
            dsFile.AppendLine("                AutoGenerateChangeSql = true,");
            dsFile.AppendLine("            };");

            foreach (RecordProperty p in table.Properties)
            {
                // Adds one SqlParameterData per property, in property order, named "@" plus
                // PublicName, with the property's DbTypeName written as code.
                dsFile.AppendLine("            td.Parameters.Add(new SqlParameterData(\"@" + p.PublicName + "\", " + p.DbTypeName + "));");
            }
            dsFile.AppendLine("            td.ParameterCreated = true;");

            dsFile.AppendLine("            return td;");

            dsFile.AppendLine("        }");
            dsFile.AppendLine();

            // ============================================================
            // = GetDsTable XXX
            // ============================================================

            dsFile.AppendLine("        public static DsTable GetDsTable" + table.GetRecordName() + "()");
            dsFile.AppendLine("        {");
            dsFile.AppendLine("            var table = new DsTable(\"" + table.Name.ToUpper() + "\");");

            foreach (var p in table.Properties)
            {
                // Rebuilds each column from the values read from the schema, without the column
                // default. bool.ToString gives "True" or "False", so ToLower is needed to produce
                // valid C# literals; for example, a key column of size 40 is written as ..., 40,
                // "...", true, false, false)).
                dsFile.AppendLine("            table.Properties.Add(new RecordProperty(\"" + p.SqlFieldName + "\", \"" + p.SqlDataTypeName + "\", " + p.Size + ", \"" + p.DomainName + "\", " + p.IsPrimaryKey.ToString().ToLower() + ", " + p.IsNullable.ToString().ToLower() + ", " + p.IsReadonly.ToString().ToLower() + "));");
            }
            dsFile.AppendLine("            return table;");
            dsFile.AppendLine("        }");

            dsFile.AppendLine("     }");
            dsFile.AppendLine("}");

            // ============================================================
            // = SAVE File
            // ============================================================
            var dsFilename = Path.Combine(filePath, "TableFactory" + table.Name.Capitalize() + ".cs");

            // A previous run left the file read-only, and File.Delete throws
            // UnauthorizedAccessException on a read-only file, so the attribute is reset first.
            if (File.Exists(dsFilename))
            {
                File.SetAttributes(dsFilename, FileAttributes.Normal);
                File.Delete(dsFilename);
            }

            CyneVan.SaveToFile(dsFile.ToString(), dsFilename);

            // The next run resets this flag again before deleting the file.
            File.SetAttributes(dsFilename, FileAttributes.ReadOnly);

        }


        /// <summary>
        /// Writes two partial classes. The Di class holds one auto-property per column. The E class
        /// creates its Di item lazily, sets defaults, forwards properties and loads them from a
        /// data reader; when any column has a known domain, it also checks values. A table with an
        /// Id uses the bases DiId and RecordId, and any other table uses DiBase and RecordBase.
        /// </summary>
        private void WriteEntityScript(DsTable table, string filePath)
        {
            var hasId = table.HasId;

            StringBuilder file = new StringBuilder();

            file.AppendLine("using System;");
            file.AppendLine("using System.Data;");
            file.AppendLine("using MeldaVex.DBConnection;");
            file.AppendLine();
            file.AppendLine("namespace QuaneNo.Base");
            file.AppendLine("{");

            file.AppendLine("    public partial class Di" + table.GetRecordName() + (hasId ? " : DiId" : " : DiBase"));
            file.AppendLine("    {");
            file.AppendLine("// ReSharper disable InconsistentNaming");
            foreach (var p in table.Properties)
            {
                // With an Id base class, the Id column is left out of every loop except
                // validation, since IdGetter and IdSetter below reach it as Ditem.Id through the
                // base class.
                if (hasId && p.PublicName.Equals("Id")) continue;
                if (p.IsReadonly)
                    file.AppendLine("        [DbProperty(ReadOnly = true)] public " + p.EntityTypeName + " " + p.PublicName + "{ get; set; }");
                else
                {
                    // Only the exact type name "bool" gets the boolean database-type attribute;
                    // "bool?" or "Boolean" get a plain [DbProperty].
                    if (p.EntityTypeName.Equals("bool"))
                        file.AppendLine("        [DbProperty(DataBaseTypes.dbtBoolean)] public " + p.EntityTypeName + " " + p.PublicName + "{ get; set; }");
                    else
                        file.AppendLine("        [DbProperty] public " + p.EntityTypeName + " " + p.PublicName + "{ get; set; }");
                }
            }
            file.AppendLine("    }");

            file.AppendLine();
            file.AppendLine();

            file.AppendLine("    public partial class E" + table.GetRecordName() + (hasId ? " : RecordId" : " : RecordBase"));
            file.AppendLine("    {");

            // The data item is created on first access through CreateDataItem and is then cached
            // in ditem.
            file.AppendLine("        public Di" + table.GetRecordName() + " Ditem => ditem ?? (ditem = CreateDataItem() as Di" + table.GetRecordName() + ");");
            file.AppendLine("        private Di" + table.GetRecordName() + " ditem;");
            file.AppendLine("        protected override DiBase CreateDataItem() { return new Di" + table.GetRecordName() + "(); }");
            file.AppendLine("        public override T GetData<T>() { return Ditem as T; }");
            if (hasId)
            {
                file.AppendLine("        protected override int? IdGetter() { return Ditem.Id; }");
                file.AppendLine("        protected override void IdSetter(int? value) { Ditem.Id = value; }");
            }
            file.AppendLine();
            file.AppendLine("// ReSharper disable InconsistentNaming");
            file.AppendLine("        public E" + table.GetRecordName() + "()");
            file.AppendLine("        {");
            // Every non-nullable column gets an assignment in the constructor. DefaultValue is
            // written as is after "=", so it must be a valid C# expression of the property's type,
            // such as 0 or string.Empty.
            foreach (var p in table.Properties.Where(p => !p.IsNullable))
            {
                if (hasId && p.PublicName.Equals("Id")) continue;
                file.AppendLine($"            Ditem.{p.PublicName} = {p.DefaultValue};");
            }
            file.AppendLine("        }");

            file.AppendLine();
            file.AppendLine();
            foreach (var p in table.Properties)
            {
                if (hasId && p.PublicName.Equals("Id")) continue;
                file.AppendLine("        public " + p.EntityTypeName + " " + p.PublicName);
                file.AppendLine("        {");
                file.AppendLine("            get => Ditem." + p.PublicName + ";");
                // Read-only columns get only a getter; writable ones set their value through
                // SetPropValue, passing the name, the old value and the new value.
                if (!p.IsReadonly)
                {
                    file.AppendLine("            set => Ditem." + p.PublicName + " = SetPropValue(\"" + p.PublicName + "\", Ditem." + p.PublicName + ", value, true);");
                }
                file.AppendLine("        }");
                file.AppendLine();
            }

            file.AppendLine();
            file.AppendLine("        public override bool LoadProperty(IDataReader reader, string propName, int index)");
            file.AppendLine("        {");
            // The case labels are the upper-cased SQL field names; names with no case go to the
            // base implementation.
            file.AppendLine("            switch (CheckPrefix(propName))");
            file.AppendLine("            {");
            foreach (var p in table.Properties)
            {
                if (hasId && p.PublicName.Equals("Id")) continue;
                file.AppendLine("                case \"" + p.SqlFieldName.ToUpper() + "\":");
                // AccessMethod is appended with no semicolon added, so it must hold the complete
                // read expression, including its closing semicolon.
                file.AppendLine("                    Ditem." + p.PublicName + " = " + p.AccessMethod);
                file.AppendLine("                    return true;");
            }
            file.AppendLine("                default:");
            file.AppendLine("                    return base.LoadProperty(reader, propName, index);");
            file.AppendLine("            }");
            file.AppendLine("        }");


            // ============================================================
            // = RL Check ------------------------------------------------
            // ============================================================
            var needsValidation = false;
            // needsValidation opens the InternalCheckValue method and its switch only at the first
            // column that has rules, so a table without any domain rule gets no override. Unlike
            // the loops above, this loop does not skip Id.
            foreach (var p in table.Properties)
            {
                var validValues = GetValidValues(p);
                if (validValues.Any())
                {
                    if (!needsValidation)
                    {
                        file.AppendLine("        protected override bool InternalCheckValue(object value, string paramName)");
                        file.AppendLine("        {"); // Start InternalCheckValue
                        file.AppendLine("            try");
                        file.AppendLine("            {"); // Start Try
                        file.AppendLine("                if (value == null) return true;");
                        file.AppendLine("                switch (paramName.ToUpper())");
                        file.AppendLine("                {");
                        needsValidation = true;
                    }
                    // Each case is a block whose rule lines end in "return false;" from
                    // GetValidValues, so no case falls through.
                    file.AppendLine("                    case \"" + p.SqlFieldName.ToUpper() + "\":  {");
                    foreach (var c in validValues)
                    {
                        file.AppendLine("                        " + c);
                    }
                    file.AppendLine("                    }");
                }
            }
            // Closes the switch, the try block and the method. Any conversion error inside the
            // try, such as Convert.ToInt16 on "abc", makes the check return false; a column name
            // with no case defers to the base check.
            if (needsValidation)
            {
                file.AppendLine("                }");
                file.AppendLine("                return base.InternalCheckValue(value, paramName);");

                file.AppendLine("            }");       // End Try
                file.AppendLine("            catch (Exception)");
                file.AppendLine("            {   return false;");
                file.AppendLine("            }");
                file.AppendLine("        }"); // End InternalCheckValue
            }
            // ============================================================
            // = RL Check ------------------------------------------------
            // ============================================================

            file.AppendLine("    }");


            file.AppendLine("}");



            // ============================================================
            // = SAVE File
            // ============================================================
            string entityFilename = Path.Combine(filePath, "E" + table.GetRecordName() + ".cs");

            if (File.Exists(entityFilename))
            {
                File.SetAttributes(entityFilename, FileAttributes.Normal);
                File.Delete(entityFilename);
            }

            // Trailing whitespace is trimmed, and the entity file is written as UTF-16
            // (Encoding.Unicode).
            CyneVan.SaveToFile(file.ToString().TrimEnd(), entityFilename, Encoding.Unicode);

            File.SetAttributes(entityFilename, FileAttributes.ReadOnly);
        }


        /// <summary>
        /// Returns the C# statements that check a value of the property's domain, or an empty list
        /// for a domain with no rule. Most domains are matched exactly, but every domain starting
        /// with W$DATUM shares the date rule. Range rules are inclusive: for W$WOCHENST, 80 passes
        /// and 81 fails, and 40000 overflows Convert.ToInt16 and fails through the catch in the
        /// generated check.
        /// </summary>
        private List<string> GetValidValues(RecordProperty property)
        {
            var res = new List<string>();

            if (string.Equals(property.DomainName, "W$ZAHLUNGSART"))
            {
                //0 Ueberweisung
                //1 Einzug
                //2 Scheck
                //3 Sonstiges
                //4 Barzahlung
                //5 Bargeldloser
                res.Add("if (string.Equals(value, \"0\")) return true;");
                res.Add("if (string.Equals(value, \"1\")) return true;");
                res.Add("if (string.Equals(value, \"2\")) return true;");
                res.Add("if (string.Equals(value, \"3\")) return true;");
                res.Add("if (string.Equals(value, \"4\")) return true;");
                res.Add("if (string.Equals(value, \"5\")) return true;");
                res.Add("return false;");
            }
            if (string.Equals(property.DomainName, "W$WOCHENST"))
            {
                res.Add("var x = Convert.ToInt16(value);");
                res.Add("if (x>=0 && x<=80) return true;");
                res.Add("return false;");
            }
            if (string.Equals(property.DomainName, "W$UPDSTATUS"))
            {
                res.Add("if (string.Equals(value, \"U\")) return true;");
                res.Add("if (string.Equals(value, \"I\")) return true;");
                res.Add("if (string.Equals(value, \"D\")) return true;");
                res.Add("return false;");
            }
            if (string.Equals(property.DomainName, "W$WOCHE"))
            {
                res.Add("if (string.Equals(value, \"1\")) return true;");
                res.Add("if (string.Equals(value, \"2\")) return true;");
                res.Add("if (string.Equals(value, \"3\")) return true;");
                res.Add("if (string.Equals(value, \"4\")) return true;");
                res.Add("if (string.Equals(value, \"5\")) return true;");
                res.Add("return false;");
            }
            if (string.Equals(property.DomainName, "W$TAG"))
            {
                res.Add("if (string.Equals(value, \"1\")) return true;");
                res.Add("if (string.Equals(value, \"2\")) return true;");
                res.Add("if (string.Equals(value, \"3\")) return true;");
                res.Add("if (string.Equals(value, \"4\")) return true;");
                res.Add("if (string.Equals(value, \"5\")) return true;");
                res.Add("if (string.Equals(value, \"6\")) return true;");
                res.Add("if (string.Equals(value, \"7\")) return true;");
                res.Add("return false;");
            }
            if (string.Equals(property.DomainName, "W$SYNCTYP"))
            {
                res.Add("if (string.Equals(value, \"T\")) return true;");
                res.Add("if (string.Equals(value, \"K\")) return true;");
                res.Add("if (string.Equals(value, \"D\")) return true;");
                res.Add("if (string.Equals(value, \"C\")) return true;");
                res.Add("if (string.Equals(value, \"R\")) return true;");
                res.Add("if (string.Equals(value, \"A\")) return true;");
                res.Add("if (string.Equals(value, \"M\")) return true;");
                res.Add("if (string.Equals(value, \"B\")) return true;");
                res.Add("if (string.Equals(value, \"E\")) return true;");
                res.Add("if (string.Equals(value, \"O\")) return true;");
                res.Add("if (string.Equals(value, \"F\")) return true;");
                res.Add("if (string.Equals(value, \"S\")) return true;");
                res.Add("if (string.Equals(value, \"1\")) return true;");
                res.Add("if (string.Equals(value, \"2\")) return true;");
                res.Add("if (string.Equals(value, \"3\")) return true;");
                res.Add("if (string.Equals(value, \"4\")) return true;");
                res.Add("if (string.Equals(value, \"5\")) return true;");
                res.Add("return false;");
            }
            if (string.Equals(property.DomainName, "W$SYNCSTATUS"))
            {
                res.Add("var x = Convert.ToInt16(value);");
                res.Add("if (x>=0 && x<=9) return true;");
                res.Add("return false;");
            }
            if (string.Equals(property.DomainName, "W$SUCCESS"))
            {
                res.Add("var x = Convert.ToInt16(value);");
                res.Add("if (x>=0 && x<=9) return true;");
                res.Add("return false;");
            }
            if (string.Equals(property.DomainName, "W$SOLLHABEN"))
            {
                res.Add("if (string.Equals(value, \"S\")) return true;");
                res.Add("if (string.Equals(value, \"H\")) return true;");
                res.Add("return false;");
            }
            if (string.Equals(property.DomainName, "W$RUSSZAHL"))
            {
                res.Add("var x = Convert.ToInt16(value);");
                res.Add("if (x>=0 && x<=10) return true;");
                res.Add("return false;");
            }
            if (string.Equals(property.DomainName, "W$ROUTENINDEX"))
            {
                res.Add("var x = Convert.ToInt16(value);");
                res.Add("if (x>=1 && x<=3) return true;");
                res.Add("return false;");
            }
            if (string.Equals(property.DomainName, "W$PROZ100"))
            {
                // The value is converted to double, so a fraction such as 99.5 passes this 0 to
                // 100 range.
                res.Add("var x = Convert.ToDouble(value);");
                res.Add("if (x>=0 && x<=100) return true;");
                res.Add("return false;");
            }
            if (string.Equals(property.DomainName, "W$MONAT"))
            {
                res.Add("int x = Convert.ToInt16(value);");
                res.Add("if ((x>=0) && (x<=12)) return true;");
                res.Add("return false;");
            }
            if (string.Equals(property.DomainName, "W$MODUS"))
            {
                res.Add("int x = Convert.ToInt16(value);");
                res.Add("if ((x>=0) && (x<=12)) return true;");
                res.Add("return false;");
            }
            if (string.Equals(property.DomainName, "W$MODEFLAG"))
            {
                res.Add("int x = Convert.ToInt16(value);");
                res.Add("if ((x>=0) && (x<=15)) return true;");
                res.Add("return false;");
            }
            if (string.Equals(property.DomainName, "W$MAHNTYP"))
            {
                res.Add("if (string.Equals(value, \"0\")) return true;");
                res.Add("if (string.Equals(value, \"1\")) return true;");
                res.Add("if (string.Equals(value, \"2\")) return true;");
                res.Add("if (string.Equals(value, \"3\")) return true;");
                res.Add("return false;");
            }
            if (string.Equals(property.DomainName, "W$MAHNSTUFE"))
            {
                res.Add("if (string.Equals(value, \"0\")) return true;");
                res.Add("if (string.Equals(value, \"1\")) return true;");
                res.Add("if (string.Equals(value, \"2\")) return true;");
                res.Add("if (string.Equals(value, \"3\")) return true;");
                res.Add("if (string.Equals(value, \"I\")) return true;");
                res.Add("return false;");
            }
            if (property.DomainName.StartsWith("W$DATUM"))
            {
                // Any date in 1940 or later passes; text that is not a date fails through the
                // generated catch.
                res.Add("var x = Convert.ToDateTime(value);");
                res.Add("if (x.Year>=1940) return true;");
                res.Add("return false;");
            }
            if (string.Equals(property.DomainName, "W$BRENNERTYP"))
            {
                res.Add("if (string.Equals(value, \"G\")) return true;");
                res.Add("if (string.Equals(value, \"B\")) return true;");
                res.Add("if (string.Equals(value, \"A\")) return true;");
                res.Add("return false;");
            }
            if (string.Equals(property.DomainName, "W$BRENNSTOFFART"))
            {
                res.Add("if (string.Equals(value, \"F\")) return true;");
                res.Add("if (string.Equals(value, \"Ö\")) return true;");
                res.Add("if (string.Equals(value, \"G\")) return true;");
                res.Add("if (string.Equals(value, \"?\")) return true;");
                res.Add("if (string.Equals(value, \"-\")) return true;");
                res.Add("return false;");
            }
            if (string.Equals(property.DomainName, "W$BOOLCHECK"))
            {
                res.Add("if (string.Equals(value, \"J\")) return true;");
                res.Add("if (string.Equals(value, \"N\")) return true;");
                res.Add("if (string.Equals(value, \"-\")) return true;");
                res.Add("return false;");
            }
            if (string.Equals(property.DomainName, "W$BOOLX"))
            {
                res.Add("if (string.Equals(value, \"J\")) return true;");
                res.Add("if (string.Equals(value, \"N\")) return true;");
                res.Add("if (string.Equals(value, \"X\")) return true;");
                res.Add("return false;");
            }
            if (string.Equals(property.DomainName, "W$JAHR"))
            {
                res.Add("int x = Convert.ToInt16(value);");
                // The range is inclusive from 1800 to 2200, so 1799 fails.
                res.Add("if ((x>=1800) && (x<=2200)) return true;");
                res.Add("return false;");
            }
            if (string.Equals(property.DomainName, "W$JAHRESMODUS"))
            {
                res.Add("int x = Convert.ToInt16(value);");
                res.Add("if ((x>=0) && (x<=30)) return true;");
                res.Add("return false;");
            }
            return res;
        }
    }
}
