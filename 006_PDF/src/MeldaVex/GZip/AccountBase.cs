/*
 * Holds account settings loaded from and saved to an XML file, in which the user name, password
 * and role are stored encrypted with a key made from a given password. Loading copies the file's
 * values into Account and then replaces those three fields with their decrypted form. Saving
 * encrypts a copy, so Account itself stays readable.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using LorleVel;

namespace MeldaVex.GZip
{
   public class AccountBase
   {
      private readonly CryptoService crypto;
      private readonly string fName;

      /// <summary>
      /// CreateAccount runs inside the constructor, so an override runs before the derived
      /// constructor's body. A missing file leaves the defaults.
      /// </summary>
      public AccountBase(string configFile, string password)
      {
         fName = configFile;
         crypto = new CryptoService(password);
         Account = CreateAccount();
         LoadFromXml(configFile);
      }

      public AccountBase(AccountParams accountParams)
      {
         Account = accountParams;
      }

      public AccountParams Account { get; }

      protected virtual AccountParams CreateAccount() => new AccountParams();

      protected void Encrypt(AccountParams enc)
      {
         enc.Username = crypto.Encrypt(Account.Username);
         enc.Password = crypto.Encrypt(Account.Password);
         enc.Role = crypto.Encrypt(Account.Role);
      }

      private void Decrypt(AccountParams enc)
      {
         Account.Username = crypto.Decrypt(enc.Username);
         Account.Password = crypto.Decrypt(enc.Password);
         Account.Role = crypto.Decrypt(enc.Role);
      }

      /// <summary>
      /// DTD processing and external resolution are switched off for the reader. A file without a
      /// client name falls back to the file name without its extension, e.g. client.xml gives
      /// client.
      /// </summary>
      private void LoadFromXml(string filename)
      {
         if (File.Exists(filename))
         {
            using (StreamReader sr = new StreamReader(filename))
            {
               // Serializes by the runtime type of Account, so a CreateAccount override that
               // returns a derived type round-trips its extra fields.
               XmlSerializer ser = new XmlSerializer(Account.GetType());
               object result;
               using (XmlReader xr = XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
               {
                  result = ser.Deserialize(xr);
               }
               Account.Clone((AccountParams)result);
               if (string.IsNullOrEmpty(Account.Clientname))
               {
                  Account.Clientname = Path.GetFileNameWithoutExtension(filename);
               }

               Decrypt((AccountParams)result);
            }
         }
      }

      /// <summary>
      /// Takes over the given values into Account before writing. The file name is used for this
      /// call only; the one from the constructor stays unchanged.
      /// </summary>
      public void SaveToXml(AccountParams accPara, string fileName)
      {
         Account.Clone(accPara);
         AccountParams enc = CreateAccount();
         enc.Clone(Account);
         Encrypt(enc);
         XmlSerializer ser = new XmlSerializer(enc.GetType());
         using (StreamWriter sr = new StreamWriter(fileName))
         {
            ser.Serialize(sr, enc);
         }
      }

      public void SaveToXml()
      {
         AccountParams enc = CreateAccount();
         enc.Clone(Account);
         Encrypt(enc);
         XmlSerializer ser = new XmlSerializer(enc.GetType());
         using (StreamWriter sr = new StreamWriter(fName))
         {
            ser.Serialize(sr, enc);
         }
      }
   }
}
