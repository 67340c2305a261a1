/*
 * Writes a PHP endpoint, GetHash.php, into the web folder and overwrites any earlier copy. The
 * database user, password and name from FTPStaticHelper are pasted into the PHP as single-quoted
 * literals. Any exception, such as a missing folder, is swallowed, so callers get no sign of
 * failure.
 */
using CloudLibrary;
using System;
using System.IO;

namespace _3DModelOrganizer
{
    public class GetHashPHPCreator
    {
        public void Execute()
        {
            try
            {
                // The script keeps only letters, digits and underscores in the posted table name,
                // because identifiers can't be bound as parameters. It then echoes the md5hash
                // stored for the posted timestamp, or nothing when no row matches.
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
    $tstamp = mysqli_real_escape_string($mysqli , $_POST['tstamp']);
    $table = preg_replace('/[^A-Za-z0-9_]/', '', $_POST['table']);


    $query = ""SELECT md5hash FROM `{$table}Hashes` WHERE timestamp=?"";
    $stmt = $mysqli->prepare($query);
    $stmt->bind_param(""s"", $tstamp);
    $stmt->execute();
    $result = $stmt->get_result();
    $value = $result->fetch_row()[0] ?? false;
    echo $value;

?>";
                using (StreamWriter writer = new StreamWriter(Path.Combine(FTPStaticHelper.WebFolder, @"GetHash.php")))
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
