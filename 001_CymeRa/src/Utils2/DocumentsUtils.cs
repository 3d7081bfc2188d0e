/*
 * Builds the paths of the program's settings files under the user's Documents folder, and writes
 * or repairs those files. setXmlToDefault produces the default XML for an ID.
 * setXmlToDefaultAndSave writes that default straight to disk, while verifyXmlFileAndSave uses it
 * as a template and rewrites the saved file only when its node structure no longer matches.
 * setHrzToDefault writes a separate two-line text file into the same folder. Every path is the
 * Personal special folder joined with fixed backslash-separated subfolders, and no method here
 * creates those folders.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Xml;

namespace Utils2
	{
	class DocumentsUtils
		{
		internal static string getDocumentsDir()
			{
			// Ends with a backslash so callers can append a bare file name, as setHrzToDefault
			// does.
			return (System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Starfield Instruments\STI\");
			}

		internal static string getCurrentExecutableDir()
			{
			// Location is the full path of the started program's file, and only its directory part
			// is returned.
			string executable = Assembly.GetEntryAssembly().Location;

			string cymera_dir = Path.GetDirectoryName(executable);
			return cymera_dir;
			}

		internal static string getHelpDirString()
			{
			return (System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Starfield Instruments\help\");
			}

		internal static string getConfigFileString()
			{
			return (System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Starfield Instruments\STI\CymeRa.cfg");
			}

		internal static string getXmlFileString(string xmlID)
			{
			// The ID is inserted as it stands, so "menu" gives ...\Starfield
			// Instruments\STI\menu.xml.
			return (System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Starfield Instruments\STI\" + xmlID + @".xml");
			}


		internal static bool setHrzToDefault()
			{
			// StreamWriter creates or overwrites the file; any failure, such as a missing STI
			// folder, is caught and reported only as false.
			try
				{
				StreamWriter config_hrz = new StreamWriter(getDocumentsDir() + "CymeRa.hrz");
				config_hrz.WriteLine("0,30");
				config_hrz.WriteLine("359,30");
				config_hrz.Close();
				return true;
				}
			catch
				{
				return false;
				}
			}


		private static XmlDocument xmlMenuDefault()
			{
			// Each item is a top-level menu with a title and subitems; a subitem with a checked
			// element stores an on/off state, and one without carries only its title.
			XmlDocument xmlnew = new XmlDocument();
			//add root node with version number
			xmlnew.LoadXml(
				"<?xml version='1.0' encoding='utf-8' ?>" +
				"<root>" +
				"<sti_version>1.2.8</sti_version>" +
				"<item>" +
				"<title>File</title>" +
				"<subitem>" +
				"<title>Set STI to Default</title>" + //for this one, ignore check status
				"</subitem>" +
				"</item>" +
				"<item>" +
				"<title>Chart</title>" +
				"<subitem>" +
				"<title>Show Sky Chart</title>" +
				"<checked>false</checked>" +
				"</subitem>" +
				"<subitem>" +
				"<title>Ra-Dec Grid</title>" +
				"<checked>true</checked>" +
				"</subitem>" +
				"<subitem>" +
				"<title>Ecliptic</title>" +
				"<checked>true</checked>" +
				"</subitem>" +
				"<subitem>" +
				"<title>Celestial Equator</title>" +
				"<checked>true</checked>" +
				"</subitem>" +
				"<subitem>" +
				"<title>Alt-Az Grid</title>" +
				"<checked>false</checked>" +
				"</subitem>" +
				"<subitem>" +
				"<title>Meridian</title>" +
				"<checked>false</checked>" +
				"</subitem>" +
				"<subitem>" +
				"<title>Zenith</title>" +
				"<checked>false</checked>" +
				"</subitem>" +
				"<subitem>" +
				"<title>Reverse East-West</title>" +
				"<checked>false</checked>" +
				"</subitem>" +
				"<subitem>" +
				"<title>Reverse North-South</title>" +
				"<checked>false</checked>" +
				"</subitem>" +
				"<subitem>" +
				"<title>Show Compass</title>" +
				"<checked>true</checked>" +
				"</subitem>" +
				"</item>" +
				"<item>" +
				"<title>Xtra</title>" +
				"<subitem>" +
				"<title>Telescope is Pointed East, Sync Now</title>" +  // for this one, ignore check status
				"</subitem>" +
				"<subitem>" +
				"<title>Start Demo</title>" +
				"</subitem>" +
				"<subitem>" +
				"<title>Show PulseGuide Debug</title>" +
				"</subitem>" +
				"<subitem>" +
				"<title>Log PulseGuide</title>" +
				"<checked>false</checked>" +
				"</subitem>" +
				"<subitem>" +
				"<title>Reverse Dec PulseGuide Commands Pointing West</title>" +
				"<checked>true</checked>" +
				"</subitem>" +
				"<subitem>" +
				"<title>Reverse RA PulseGuide Commands Pointing West</title>" +
				"<checked>false</checked>" +
				"</subitem>" +
				"<subitem>" +
				"<title>Reverse Dec PulseGuide Commands Pointing East</title>" +
				"<checked>false</checked>" +
				"</subitem>" +
				"<subitem>" +
				"<title>Reverse RA PulseGuide Commands Pointing East</title>" +
				"<checked>false</checked>" +
				"</subitem>" +
				"</item>" +
				"<item>" +
				"<title>Window</title>" +
				"<subitem>" +
				"<title>Keep on Top</title>" +
				"<checked>false</checked>" +
				"</subitem>" +
				"</item>" +
				"<item>" +
				"<title>Help</title>" +
				"<subitem>" +
				"<title>Help</title>" +
				"</subitem>" +
				"<subitem>" +
				"<title>About</title>" +
				"</subitem>" +
				"</item>" +
				"</root>");

			return xmlnew;
			}

		internal static XmlDocument setXmlToDefault(string xmlID)
			{
			XmlDocument xmlnew = new XmlDocument();

			// Any ID other than status and menu gets a root holding only the version, so an
			// unknown ID still yields a valid document.
			switch (xmlID)
				{
				case "status":
					// The device_file element records the full config file path from
					// getConfigFileString.
					xmlnew.LoadXml("<?xml version='1.0' encoding='utf-8' ?><root><sti_version>1.2.8</sti_version><device_file>" + getConfigFileString() + "</device_file></root>");
					break;
				case "menu":
					xmlnew = xmlMenuDefault();
					break;
				default:
					xmlnew.LoadXml("<?xml version='1.0' encoding='utf-8' ?><root><sti_version>1.2.8</sti_version></root>");
					break;
				}
			return xmlnew;
			}

		internal static void setXmlToDefaultAndSave(string xmlID)
			{
			XmlDocument xmlnew = setXmlToDefault(xmlID);
			// Overwrites any existing file for this ID without reading it first.
			xmlnew.Save(getXmlFileString(xmlID));
			}

		internal static void verifyXmlFileAndSave(string xmlID)
			{
			//load the selected file
			XmlDocument xmlcur = new XmlDocument();
			// Load throws if the file is missing or not well-formed XML; nothing here catches
			// that, so it reaches the caller.
			xmlcur.Load(getXmlFileString(xmlID));

			//compare it against the default to see if there are missing or extra nodes
			XmlDocument xmlnew = setXmlToDefault(xmlID);
			// Becomes true as soon as any compared child count differs, and true is what triggers
			// the rewrite at the end.
			Boolean Identical = false;
			// ChildNodes[1] is the root element because child 0 is the XML declaration, so the
			// saved file is expected to keep the declaration first.
			if (xmlcur.ChildNodes[1].ChildNodes.Count != xmlnew.ChildNodes[1].ChildNodes.Count)
				{
				//check node sets are different if the number of child nodes are different
				Identical = true;
				}
			else
				{
				//compare child nodes and node counts for each node until it finds a difference
				for (int i = 0; i < xmlnew.ChildNodes[1].ChildNodes.Count; i++)
					{
					// Only counts are compared, at three levels below root; element names and text
					// are not, so a file with the same shape but different titles or checked
					// values is kept.
					if (xmlcur.ChildNodes[1].ChildNodes[i].ChildNodes.Count != xmlnew.ChildNodes[1].ChildNodes[i].ChildNodes.Count)
						{
						//check node sets are different if the number of child nodes are different
						Identical = true;
						}
					else
						{
						// This inner pass runs only when item i has the same number of children in
						// both documents, so indexing j into the saved file stays in range.
						for (int j = 0; j < xmlnew.ChildNodes[1].ChildNodes[i].ChildNodes.Count; j++)
							{
							// Example: a saved menu subitem holding only a title has one child,
							// while the default's has title and checked, two, so the file is
							// replaced; text inside an element counts as one child.
							if (xmlcur.ChildNodes[1].ChildNodes[i].ChildNodes[j].ChildNodes.Count != xmlnew.ChildNodes[1].ChildNodes[i].ChildNodes[j].ChildNodes.Count)
								{
								//check node sets are different if the number of child nodes are different
								Identical = true;
								}
							}
						}
					}
				}

			//if they are different, replace the file with the default
			if (Identical) xmlnew.Save(getXmlFileString(xmlID));
			}
		}
	}
