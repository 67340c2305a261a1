/*
 * Writes SetHash.php into the web folder, embedding the same FTPStaticHelper database credentials
 * as the GetHash script, and acts as the insert side of that lookup. Exceptions are swallowed
 * silently, so a failed write goes unnoticed.
 */
using CloudLibrary;
using System;
using System.IO;


namespace _3DModelOrganizer
{
    public class SetHashPHPCreator
    {
        public void Execute()
        {
            try
            {
                // The generated script inserts the posted timestamp and md5 into the table named
                // by the cleaned prefix plus "Hashes" through a prepared statement. It echoes the
                // MySQL error if preparing, binding or executing fails, and outputs nothing
                // otherwise.
                var phpText = @"<?php
	$dbhost = ""localhost"";
    $dbuser = '" + FTPStaticHelper.DBUser + @"';
    $dbpass = '" + FTPStaticHelper.DBPassword + @"';
    $dbname = '" + FTPStaticHelper.DBName + @"';  

    $mysqli = new mysqli($dbhost,$dbuser,$dbpass, $dbname);

    if ($mysqli -> connect_errno) {
      echo ""Failed to connect to MySQL: "" . $mysqli -> connect_error;
      exit();
    }
    $md5 = $_POST['md5'];
    $ts = $_POST['tstamp'];
    $table = preg_replace('/[^A-Za-z0-9_]/', '', $_POST['table']);

    $stmt = $mysqli -> prepare(""INSERT INTO `{$table}Hashes` (timestamp, md5hash) VALUES (?, ?)"");
    if (!$stmt || !$stmt -> bind_param(""ss"", $ts, $md5) || !$stmt -> execute()) {
      echo(""Error description: "" . $mysqli -> error);
    }

    $mysqli -> close();

?>";
                // Opening the StreamWriter replaces any earlier copy of the file rather than
                // appending to it.
                using (StreamWriter writer = new StreamWriter(Path.Combine(FTPStaticHelper.WebFolder, @"SetHash.php")))
                {
                    writer.Write(phpText);
                    writer.Flush();
                    writer.Close();
                }


            }
            catch (Exception e)
            {

            }
        }
    }
}
