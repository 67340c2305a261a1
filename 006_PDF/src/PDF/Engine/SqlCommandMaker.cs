/*
 * Builds a SqlCommand from SQL text containing @name placeholders, binding each one from the
 * template field of the same name. GetSqlCommand walks the text '@' by '@' and lets MakeParameter
 * read the name and add a parameter. Names with no matching field, or with no VALUE, are left
 * unbound. A null VALUE on a field marked REQUIRED makes the whole result null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PDF.Parser.Interfaces;
using MeldaVex.DBConnection;

namespace PDF.Engine
{
    /// <summary>
    /// Diese Klasse bildet aus einem Template  einen SqlCommand.
    /// </summary>
    /// <seealso cref="T:PDF.Engine.SqlCommandMaker"/>
    public static class SqlCommandMaker
    {
        public static SqlCommand GetSqlCommand( string sql, List<TemplateField> entries )
        {
            SqlCommand command = new SqlCommand(sql);
            // The search starts at -1 so the first IndexOf begins at index 0. A result of -1 (no
            // further '@') ends the loop. The continue jumps straight to the while test, so a
            // match at index 0 also ends it.
            int pos = -1;
            do
            {
                pos = sql.IndexOf('@', pos + 1);
                if ( pos <= 0 )
                {
                    continue;
                }

                // One required field without a value discards the whole command.
                if ( !MakeParameter(command, pos, entries ) )
                {
                    return null;
                }
            } while ( pos > 0 );

            return command;
        }

        private static bool MakeParameter( SqlCommand sqlCommand, int position, List<TemplateField> entries )
        {
            // The name runs up to the next space, comma, closing bracket or line break, or to the end of the string. For example, "ID =
            // @OBJ AND" yields OBJ, bound as "@OBJ".
            int pos = sqlCommand.Sql.IndexOfAny(new[] { ' ', ',', ')', '\r', '\n' }, position);
            string variabel = pos < 0 ? sqlCommand.Sql.Substring(position + 1) : sqlCommand.Sql.Substring(position + 1, pos - position - 1);
            // Names are compared with case-sensitive Equals, so "@obj" does not match a field
            // named OBJ.
            TemplateField tmplField = entries.FirstOrDefault( p => p.TemplateName.Equals( variabel ) );
            if ( tmplField == null )
            {
                return true;
            }

            // Without a VALUE entry no parameter is added, but the placeholder still counts as
            // handled.
            if ( tmplField.CalculatedValues.TryGetValue("VALUE", out object value) )
            {
                // A null value on a field that is not required falls through to the String branch
                // and is bound as null.
                if ( value == null && tmplField.CalculatedValues.TryGetValue( "REQUIRED", out object required ) && Convert.ToBoolean( required ) )
                {
                    return false;
                }

                // Only int maps to Int32; every other type is bound as String. Each occurrence
                // adds its own parameter, so "@A ... @A" adds two parameters named @A.
                if ( value is int )
                {
                    sqlCommand.Parameters.Add( new SqlParameterData( "@" + variabel, System.Data.DbType.Int32, value ) );
                }
                else if ( value is string )
                {
                    sqlCommand.Parameters.Add( new SqlParameterData( "@" + variabel, System.Data.DbType.String, value ) );
                }
                else
                {
                    sqlCommand.Parameters.Add( new SqlParameterData( "@" + variabel, System.Data.DbType.String, value ) );
                }
            }
            return true;
        }

    }
}
