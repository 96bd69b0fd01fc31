/*
 * Holds the settings of one IEC 61850 report control block, buffered or unbuffered. It stores them
 * in project XML and in SCL, and it generates structured-text declarations and init calls from
 * them. Trigger options and optional fields are kept as bit masks: LoadDataFromSCL builds them
 * with SetBit, and SaveDataToSCL reads them back with GetBit. CGlobal.gnMaxClients is shared
 * state. Loading SCL can overwrite it, and every code generator repeats one initialiser per
 * client, so load order affects generated output for all blocks.
 */
using System;
using System.IO;
using System.Xml;

namespace IEC61850Konfigurator
{
	public class CreportBlock
	{
		/// <summary>
		/// Prefix for generated code lines; the init generators apply it twice, so their output is
		/// indented two tabs.
		/// </summary>
		private const string C_TAB="\t";
		public bool		xBuffered=false;
		public string		sName="";
		public string		sDescription="";
		/// <summary>
		/// Interval, buffer time and revision stay strings and are pasted unchanged into generated
		/// code, XML and SCL, so nothing here checks that they are numeric.
		/// </summary>
		public string		sIntgPd="0";
		public bool		xEnabled=false;
		public string		sBufferTime="0";
		public string		sConfigRev="0";
		public string		sDataSet="";
		/// <summary>
		/// Bit mask indexed by the positions used in LoadDataFromSCL, from 1 (seqNum) to 9
		/// (segmentation); SetBit never sets bit 0.
		/// </summary>
		public int		nOptFields=830;
		/// <summary>
		/// Bit mask with positions 1 to 5 for dchg, qchg, dupd, period and gi, as assigned in
		/// LoadDataFromSCL.
		/// </summary>
		public int		nTrgOpt=62;
		/// <summary>
		/// Konstruktor
		/// </summary>
		public CreportBlock(string sNewName)
		{
			sName=sNewName;
		}

		/// <summary>
		/// Writes one declaration line: "fb" plus the name with spaces turned into underscores,
		/// padding from CGlobal.GetTab, then an array of BRCB or URCB with one identical
		/// initialiser per client. With gnMaxClients 2 the value part reads "(RptID := 'x',
		/// ...),(RptID := 'x', ...);"; with 0 it ends in ":= ;".
		/// </summary>
		public void Create_CodeForElreVia(System.IO.StreamWriter FileWriter)
		{
			string sLine="";
			var i=0;

		
			var nMax=CGlobal.gnMaxClients;
			if(xBuffered==true)
			{
				sLine=": ARRAY [1..C_IEC61850_MAX_CLIENTS] OF IEC61850_CDC_BRCB := ";
			}
			else
			{
				sLine=": ARRAY [1..C_IEC61850_MAX_CLIENTS] OF IEC61850_CDC_URCB := ";
			}

			for(i=0;i<nMax;i++)
			{
				// A comma goes only between elements, never before the first one.
				if(i>0)
				{
					sLine=sLine+",";
				}
				// RptID keeps the raw name, spaces included, while the variable name has them
				// replaced.
				sLine=sLine+"(RptID := '"+sName+"', ";
				sLine=sLine+"IntgPd := "+sIntgPd+", ";
				sLine=sLine+"BufTm := "+sBufferTime+", ";
				sLine=sLine+"ConfRev := "+sConfigRev+", ";
				sLine=sLine+"OptFlds := "+nOptFields+", ";
				sLine=sLine+"TrgOps := "+nTrgOpt+")";
			}

			sLine=sLine+";";
		
			// GetTab gets the unreplaced name, which gives the same padding because replacing a
			// space with an underscore keeps the length.
			FileWriter.WriteLine(C_TAB+"fb"+sName.Replace(" ","_")+CGlobal.GetTab("fb"+sName)+sLine);
		}

		/// <summary>
		/// Writes the init call for one array element, with the index left as the literal "n" for
		/// the surrounding generated code. Dots in the data set become "$$", so "LLN0.DS1" is
		/// emitted as "LLN0$$DS1".
		/// </summary>
		public void Create_InitCodeForElreVia(System.IO.StreamWriter FileWriter)
		{
			string sCode="";
			if(xBuffered==true)
			{
				sCode=C_TAB+"IEC61850_Init_BReportBlock('LLN0', '"+sDataSet.Replace(".","$$")+"', ADR(LLN0.fb"+sName.Replace(" ","_")+"[n]));";
			}
			else
			{
				sCode=C_TAB+"IEC61850_Init_UBReportBlock('LLN0', '"+sDataSet.Replace(".","$$")+"', ADR(LLN0.fb"+sName.Replace(" ","_")+"[n]));";
			}
			FileWriter.WriteLine(C_TAB+sCode);
		}

		/// <summary>
		/// Returns the same init call as the writer overload, but with ADR(fbDataSet) added as the
		/// first argument.
		/// </summary>
		public string Create_InitCodeForElreVia()
		{
			string sCode="";
			if(xBuffered==true)
			{
				sCode=C_TAB+"IEC61850_Init_BReportBlock(ADR(fbDataSet), 'LLN0', '"+sDataSet.Replace(".","$$")+"', ADR(LLN0.fb"+sName.Replace(" ","_")+"[n]));";
			}
			else
			{
				sCode=C_TAB+"IEC61850_Init_UBReportBlock(ADR(fbDataSet), 'LLN0', '"+sDataSet.Replace(".","$$")+"', ADR(LLN0.fb"+sName.Replace(" ","_")+"[n]));";
			}
			return C_TAB+sCode;
		}

		/// <summary>
		/// Returns the same declaration that the StreamWriter overload writes, starting with a tab,
		/// without the trailing newline.
		/// </summary>
		public string Create_CodeForElreVia()
		{
			string sLine="";
			var i=0;


			var nMax=CGlobal.gnMaxClients;
			if(xBuffered==true)
			{
				sLine=": ARRAY [1..C_IEC61850_MAX_CLIENTS] OF IEC61850_CDC_BRCB := ";
			}
			else
			{
				sLine=": ARRAY [1..C_IEC61850_MAX_CLIENTS] OF IEC61850_CDC_URCB := ";
			}

			for(i=0;i<nMax;i++)
			{
				if(i>0)
				{
					sLine=sLine+",";
				}
				sLine=sLine+"(RptID := '"+sName+"', ";
				sLine=sLine+"IntgPd := "+sIntgPd+", ";
				sLine=sLine+"BufTm := "+sBufferTime+", ";
				sLine=sLine+"ConfRev := "+sConfigRev+", ";
				sLine=sLine+"OptFlds := "+nOptFields+", ";
				sLine=sLine+"TrgOps := "+nTrgOpt+")";
			}

			sLine=sLine+";";

			return "\tfb"+sName.Replace(" ","_")+CGlobal.GetTab("fb"+sName)+sLine;
		}
		/// <summary>
		/// The V3 syntax needs the array initialiser wrapped in '[' and ']'. Otherwise this matches
		/// Create_CodeForElreVia.
		/// </summary>
		public string Create_CodeForElreViaV3()
		{
			string sLine="";
			var i=0;


			var nMax=CGlobal.gnMaxClients;
			if(xBuffered==true)
			{
				sLine=": ARRAY [1..C_IEC61850_MAX_CLIENTS] OF IEC61850_CDC_BRCB := ";
			}
			else
			{
				sLine=": ARRAY [1..C_IEC61850_MAX_CLIENTS] OF IEC61850_CDC_URCB := ";
			}

			// The bracket opens before the loop and closes with the final semicolon, so the comma
			// rules stay as in the other generators.
			sLine+="[";

			for(i=0;i<nMax;i++)
			{
				if(i>0)
				{
					sLine=sLine+",";
				}
				sLine=sLine+"(RptID := '"+sName+"', ";
				sLine=sLine+"IntgPd := "+sIntgPd+", ";
				sLine=sLine+"BufTm := "+sBufferTime+", ";
				sLine=sLine+"ConfRev := "+sConfigRev+", ";
				sLine=sLine+"OptFlds := "+nOptFields+", ";
				sLine=sLine+"TrgOps := "+nTrgOpt+")";
			}

			sLine=sLine+"];";

			return "\tfb"+sName.Replace(" ","_")+CGlobal.GetTab("fb"+sName)+sLine;
		}

		/// <summary>
		/// Element names match the cases in LoadDataFromXML. Booleans are written through
		/// Convert.ToString as "True"/"False", which Convert.ToBoolean reads back on load.
		/// </summary>
		public void SaveDataToXML(System.Xml.XmlWriter DeviceDataWriter)
		{
			DeviceDataWriter.WriteStartElement("ReportBlock");
			
			DeviceDataWriter.WriteElementString("Name",sName);
			DeviceDataWriter.WriteElementString("Description",sDescription);
			DeviceDataWriter.WriteElementString("IntgPd",sIntgPd);
			DeviceDataWriter.WriteElementString("Buffered",Convert.ToString(xBuffered));
			DeviceDataWriter.WriteElementString("Enable",Convert.ToString(xEnabled));
			DeviceDataWriter.WriteElementString("BufferTime",sBufferTime);
			DeviceDataWriter.WriteElementString("ConfigRev",sConfigRev);
			DeviceDataWriter.WriteElementString("DataSet",sDataSet);
			DeviceDataWriter.WriteElementString("OptFields",Convert.ToString(nOptFields));
			DeviceDataWriter.WriteElementString("TrgOpt",Convert.ToString(nTrgOpt));
			DeviceDataWriter.WriteEndElement();
		}

		/// <summary>
		/// Builds the same ReportBlock element as the XmlWriter overload, but as DOM nodes appended
		/// under MainNode.
		/// </summary>
		public void SaveDataToXML(System.Xml.XmlDocument docXmlProject, System.Xml.XmlNode MainNode)
		{
			var MyNode=docXmlProject.CreateElement("ReportBlock");
			MainNode.AppendChild(MyNode);

			XmlNode NewNode=docXmlProject.CreateElement("Name");
			NewNode.InnerText = sName;
			MyNode.AppendChild(NewNode);

			NewNode=docXmlProject.CreateElement("Description");
			NewNode.InnerText = sDescription;
			MyNode.AppendChild(NewNode);

			MyNode.AppendChild(NewNode);
			NewNode=docXmlProject.CreateElement("IntgPd");
			NewNode.InnerText = sIntgPd;
			MyNode.AppendChild(NewNode);

			NewNode=docXmlProject.CreateElement("Buffered");
			NewNode.InnerText = Convert.ToString(xBuffered);
			MyNode.AppendChild(NewNode);

			NewNode=docXmlProject.CreateElement("Enable");
			NewNode.InnerText = Convert.ToString(xEnabled);
			MyNode.AppendChild(NewNode);

			NewNode=docXmlProject.CreateElement("BufferTime");
			NewNode.InnerText = sBufferTime;
			MyNode.AppendChild(NewNode);

			NewNode=docXmlProject.CreateElement("ConfigRev");
			NewNode.InnerText = sConfigRev;
			MyNode.AppendChild(NewNode);

			NewNode=docXmlProject.CreateElement("DataSet");
			NewNode.InnerText = sDataSet;
			MyNode.AppendChild(NewNode);

			NewNode=docXmlProject.CreateElement("OptFields");
			NewNode.InnerText = Convert.ToString(nOptFields);
			MyNode.AppendChild(NewNode);

			NewNode=docXmlProject.CreateElement("TrgOpt");
			NewNode.InnerText = Convert.ToString(nTrgOpt);
			MyNode.AppendChild(NewNode);

		}

		/// <summary>
		/// Elements that are absent keep the current field values, and unknown elements are
		/// ignored. OptFields and TrgOpt go through Convert.ToInt32, which throws on non-numeric
		/// text.
		/// </summary>
		public void LoadDataFromXML(System.Xml.XmlNode MainNode)
		{
			foreach(System.Xml.XmlNode ChildNode in MainNode.ChildNodes)
			{
				switch(ChildNode.Name)
				{
					case "Name":
						sName=ChildNode.InnerText;
						break;
					case "Description":
						sDescription=ChildNode.InnerText;
						break;
					case "IntgPd":
						sIntgPd=ChildNode.InnerText;
						break;
					case "Buffered":
						xBuffered=Convert.ToBoolean(ChildNode.InnerText);
						break;
					case "Enable":
						xEnabled=Convert.ToBoolean(ChildNode.InnerText);
						break;
					case "BufferTime":
						sBufferTime=ChildNode.InnerText;
						break;
					case "ConfigRev":
						sConfigRev=ChildNode.InnerText;
						break;
					// Both spellings are accepted, so files that use either one load the data set.
					case "Dataset":
					case "DataSet":
						sDataSet=ChildNode.InnerText;
						break;
					case "OptFields":
						nOptFields=Convert.ToInt32(ChildNode.InnerText);
						break;
					case "TrgOpt":
						nTrgOpt=Convert.ToInt32(ChildNode.InnerText);
						break;
					default:
						break;

				}
			}
		}

		/// <summary>
		/// Reads ReportControl attributes, then the TrgOps, OptFields and RptEnabled children.
		/// rptID is ignored because SaveDataToSCL always writes the name there.
		/// </summary>
		public void LoadDataFromSCL(System.Xml.XmlNode MainNode)
		{
			foreach(XmlAttribute MyAttr in MainNode.Attributes)
			{
				switch(MyAttr.Name)
				{
					case "name":
						sName=MyAttr.InnerText;
						break;
					case "desc":
						sDescription=MyAttr.InnerText;
						break;
					case "datSet":
						// SCL uses "$" as the separator, and the data set is stored with an
						// "LLN0." prefix. "DS1" becomes "LLN0.DS1", "LLN0$DS1" becomes "LLN0.DS1",
						// and strings shorter than five characters are always prefixed.
						sDataSet=MyAttr.InnerText.Replace("$",".");
						if(sDataSet.Length>=5)
						{
							if(sDataSet.Substring(0,5)!="LLN0.")
							{
								sDataSet="LLN0."+sDataSet;
							}
						}
						else
						{
							sDataSet="LLN0."+sDataSet;
						}
						break;
					case "intgPd":
						sIntgPd=MyAttr.InnerText;
						break;
					case "rptID":
						break;
					case "confRev":
						sConfigRev=MyAttr.InnerText;
						break;
					case "buffered":
						// Only the exact lowercase "true" counts, so "True" leaves the block
						// unbuffered.
						xBuffered=MyAttr.InnerText=="true"?true:false;
						break;
					case "bufTime":
						sBufferTime=MyAttr.InnerText;
						break;
					default:
						break;
				}
			}

			// Both masks are cleared first because SetBit can only add bits. Without this,
			// defaults such as 830 and 62 would survive where the SCL leaves an option false or
			// absent.
			nOptFields=0;
			nTrgOpt=0;

			foreach(XmlNode ChildNode in MainNode.ChildNodes)
			{
				if(ChildNode.Name=="TrgOps")
				{
					foreach(XmlAttribute MyAttr in ChildNode.Attributes)
					{
						switch(MyAttr.Name)
						{
							case "dchg":
								SetBit(ref nTrgOpt,1,MyAttr.InnerText=="true"?true:false);
								break;
							case "qchg":
								SetBit(ref nTrgOpt,2,MyAttr.InnerText=="true"?true:false);
								break;
							case "dupd":
								SetBit(ref nTrgOpt,3,MyAttr.InnerText=="true"?true:false);
								break;
							case "period":
								SetBit(ref nTrgOpt,4,MyAttr.InnerText=="true"?true:false);
								break;
							case "gi":
								SetBit(ref nTrgOpt,5,MyAttr.InnerText=="true"?true:false);
								break;
							default:
								break;
						}
					}
				}
				else if(ChildNode.Name=="OptFields")
				{
					foreach(XmlAttribute MyAttr in ChildNode.Attributes)
					{
						switch(MyAttr.Name)
						{
							case "seqNum":
								SetBit(ref nOptFields, 1,MyAttr.InnerText=="true"?true:false);
								break;
							case "timeStamp":
								SetBit(ref nOptFields, 2,MyAttr.InnerText=="true"?true:false);
								break;
							case "reasonCode":
								SetBit(ref nOptFields, 3,MyAttr.InnerText=="true"?true:false);
								break;
							case "dataSet":
								SetBit(ref nOptFields, 4,MyAttr.InnerText=="true"?true:false);
								break;
							case "dataRef":
								SetBit(ref nOptFields, 5,MyAttr.InnerText=="true"?true:false);
								break;
							case "bufOvfl":
								SetBit(ref nOptFields, 6,MyAttr.InnerText=="true"?true:false);
								break;
							case "entryID":
								SetBit(ref nOptFields, 7,MyAttr.InnerText=="true"?true:false);
								break;
							case "configRef":
								SetBit(ref nOptFields, 8,MyAttr.InnerText=="true"?true:false);
								break;
							case "segmentation":
								SetBit(ref nOptFields, 9,MyAttr.InnerText=="true"?true:false);
								break;
						}
					}
				}
				else if(ChildNode.Name=="RptEnabled")
				{
					foreach(XmlAttribute MyAttr in ChildNode.Attributes)
					{
						switch(MyAttr.Name)
						{
							case "max":
								// Values above 5 are capped, so max="8" gives 5. This writes the
								// global, so it changes the array size generated for every report
								// block.
								CGlobal.gnMaxClients=Math.Min(5,Convert.ToInt32(MyAttr.InnerText));
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes one ReportControl element with TrgOps, OptFields and RptEnabled children. Most
		/// options appear only when their bit is set, but gi and bufOvfl are written as explicit
		/// "true"/"false" in edition E2 and not at all otherwise.
		/// </summary>
		public void SaveDataToSCL(System.Xml.XmlWriter FileWriter)
		{
			FileWriter.WriteStartElement("ReportControl");

			FileWriter.WriteStartAttribute("name");
			FileWriter.WriteValue(sName);
			FileWriter.WriteStartAttribute("desc");
			FileWriter.WriteValue(sDescription);
			FileWriter.WriteStartAttribute("datSet");
			string sDataSetTemp="";
			if(sDataSet.Length>0)
			{
				// Drops everything up to the first dot, which reverses the prefix added on load:
				// "LLN0.DS1" becomes "DS1". Without a dot, IndexOf gives -1, so the whole string
				// is kept.
				sDataSetTemp=sDataSet.Substring(sDataSet.IndexOf(".")+1);
			}
			FileWriter.WriteValue(sDataSetTemp);
			FileWriter.WriteStartAttribute("intgPd");
			FileWriter.WriteValue(sIntgPd);
			FileWriter.WriteStartAttribute("rptID");
			FileWriter.WriteValue(sName);
			FileWriter.WriteStartAttribute("confRev");
			FileWriter.WriteValue(sConfigRev);
			FileWriter.WriteStartAttribute("buffered");
			FileWriter.WriteValue(xBuffered);
			FileWriter.WriteStartAttribute("bufTime");
			FileWriter.WriteValue(sBufferTime);
			// The indexed attribute is added only for edition "E2".
			if(CGlobal.gsCurrentEdition=="E2")
			{
				FileWriter.WriteStartAttribute("indexed");
				FileWriter.WriteValue("true");
			}

			FileWriter.WriteStartElement("TrgOps");
			if(GetBit(nTrgOpt,1)==true)
			{
				FileWriter.WriteStartAttribute("dchg");
				FileWriter.WriteValue(true);
			}
			if(GetBit(nTrgOpt,2)==true)
			{
				FileWriter.WriteStartAttribute("qchg");
				FileWriter.WriteValue(true);

			}
			if(GetBit(nTrgOpt,3)==true)
			{
				FileWriter.WriteStartAttribute("dupd");
				FileWriter.WriteValue(true);
			}
			if(GetBit(nTrgOpt,4)==true)
			{
				FileWriter.WriteStartAttribute("period");
				FileWriter.WriteValue(true);
			}
			// gi is set by the loader at bit 5 but is written out only in edition E2, so in other
			// editions it is lost on a round trip.
			if(CGlobal.gsCurrentEdition=="E2")
			{
				FileWriter.WriteStartAttribute("gi");
				FileWriter.WriteValue(GetBit(nTrgOpt,5).ToString().ToLower());
			}

			FileWriter.WriteEndElement();
			FileWriter.WriteStartElement("OptFields");


			if(GetBit(nOptFields,1)==true)
			{
				FileWriter.WriteStartAttribute("seqNum");
				FileWriter.WriteValue(true);
			}
			if(GetBit(nOptFields,2)==true)
			{
				FileWriter.WriteStartAttribute("timeStamp");
				FileWriter.WriteValue(true);
			}
			if(GetBit(nOptFields,3)==true)
			{
				FileWriter.WriteStartAttribute("reasonCode");
				FileWriter.WriteValue(true);
			}
			if(GetBit(nOptFields,4)==true)
			{
				FileWriter.WriteStartAttribute("dataSet");
				FileWriter.WriteValue(true);
			}
			if(GetBit(nOptFields,5)==true)
			{
				FileWriter.WriteStartAttribute("dataRef");
				FileWriter.WriteValue(true);
			}
			// bufOvfl is bit 6. The segmentation bit 9 read by LoadDataFromSCL has no counterpart
			// here and is not saved.
			if(CGlobal.gsCurrentEdition=="E2")
			{
				FileWriter.WriteStartAttribute("bufOvfl");
				FileWriter.WriteValue(GetBit(nOptFields,6).ToString().ToLower());
			}
			if(GetBit(nOptFields,7)==true)
			{
				FileWriter.WriteStartAttribute("entryID");
				FileWriter.WriteValue(true);
			}
			if(GetBit(nOptFields,8)==true)
			{
				FileWriter.WriteStartAttribute("configRef");
				FileWriter.WriteValue(true);
			}

			FileWriter.WriteEndElement();
			FileWriter.WriteStartElement("RptEnabled");
			FileWriter.WriteStartAttribute("max");
			// The client count comes from the shared global, not from this block.
			FileWriter.WriteValue(CGlobal.gnMaxClients);
			FileWriter.WriteEndElement();
			FileWriter.WriteEndElement();
		}
		
		/// <summary>
		/// ORs in 1 shifted left by nBit when xVal is true: bit 3 adds 8 and bit 9 adds 512. A
		/// false value adds 0 and never clears a bit.
		/// </summary>
		private void SetBit(ref int nField,int nBit,bool xVal)
		{
			var nValTemp=Convert.ToInt32(xVal);
			nValTemp=nValTemp<<nBit;
			nField=nField|(nValTemp);
		}

		/// <summary>
		/// Tests bit nBit with the same shift as SetBit. For example, GetBit(8, 3) is true and
		/// GetBit(8, 2) is false.
		/// </summary>
		private bool GetBit(int nField, int nBit)
		{
			var nValue=1;
			nValue=nValue<<nBit;
			return Convert.ToBoolean(nField&nValue);
		}
	}
}
