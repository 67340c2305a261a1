/*
 * Describes where a file comes from and normalizes its path by FILETYPE. The File setter branches
 * on Type, so Type must be assigned before File, as the two-argument constructor does. JSON
 * restores the private file and Filename directly, bypassing the setter.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace SketchChim.FileSync
{
	public class SCFileInfo
	{
		[JsonProperty]
		private string file { get; set; }

		[JsonIgnore]
		public string File
		{
			get
			{
				return file;
			}
			set
			{
				// Null becomes an empty string, which for FROMFILE skips the .jpg suffix and
				// leaves just the SketchChim folder path.
				if (value == null)
				{
					value = "";
				}
                
                switch (Type)
				{
					
					// Example: "plan" gives file = <LocalApplicationData>/SketchChim/plan.jpg and
					// Filename = "plan.jpg".
					case FILETYPE.FROMFILE:
						DirectoryInfo d = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim"));
						if (!Path.HasExtension(value) && !string.IsNullOrEmpty(value))
						{
							value += ".jpg";
						}
                        file = Path.Combine(d.FullName, value);
                        Filename = value;
                        break;
					case FILETYPE.DROPBOX:
						file = value;
                        Filename = value;
                        break;
                    case FILETYPE.FROMRESOURCES:
						file = RESOURCES + value;
                        Filename = value;
                        break;
					case FILETYPE.FROMURL:
						file = value;
                        Filename = value;
                        break;
				}
			}
		}

		[JsonProperty]
		public FILETYPE Type { get; set; }

		public static string RESOURCES = "SketchChim.SCDrawables.Images.";

		[JsonProperty]
		public string Filename { get; private set; }

		[JsonConstructor]
		public SCFileInfo()
		{
		}

		public SCFileInfo(FILETYPE type, string file = null)
		{
			Type = type;
			File = file;
		}

		public override string ToString()
		{
			return Type + " " + File;
		}
	}
}
