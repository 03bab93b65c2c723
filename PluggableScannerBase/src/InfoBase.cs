/*
 * Saves and loads an object's members to and from an XML file or stream, using reflection over
 * fields and properties that carry an InfoField attribute. Saving goes through GenerateXml, which
 * writes a versioned header and then calls add for each marked member, recursing into collections
 * with deeper tag names. Loading goes through ParseXml, which reads the header, rejects files
 * newer than infVersion, maps each child element to a member by its first tag in findField, and
 * converts text with parse and Convert. Save() calls CreateDirectories first, so infDir and any
 * folders named by string members exist before the file is written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Globalization;
using Common;

namespace PluggableScannerBase
{
	public class InfoBase
	{
		/// <summary>
		/// The one- and three-argument constructors store the runtime type, so a subclass's own
		/// marked members are found; the second constructor lets the caller name the type to
		/// reflect over.
		/// </summary>
		public Type infMyType;
		public string infDir = string.Empty;
		public string infName = string.Empty;
		/// <summary>
		/// A negative infVersion turns off the version check in ParseXml; infVersionParsed receives
		/// the version read from a loaded header.
		/// </summary>
		public int infVersion = -1;
		public int infVersionParsed = -1;
	
		public InfoBase(string dir, string name, int version)
		{
			infMyType = this.GetType();
			infDir = dir;
			infName = name;
			infVersion = version;
		}
		public InfoBase(Type myType, string dir, string name, int version)
		{
			infMyType = myType;
			infDir = dir;
			infName = name;
			infVersion = version;
		}
		public InfoBase(int version)
		{
			infMyType = this.GetType();
			infVersion = version;
		}

		/// <summary>
		/// Null when either part is empty, and Save() and Load() then return false without
		/// reporting an error.
		/// </summary>
		public string infFileFullPath
		{
			get
			{
				if(string.IsNullOrEmpty(infDir) || string.IsNullOrEmpty(infName))
				{
					return null;
				}
				return Path.Combine(infDir,infName);
			}
		}

		#region XML SAVE & LOAD -------------------------------------------------

		/// <summary>
		/// Static members are included as well as instance ones; fields come before properties, and
		/// that order sets the element order GenerateXml writes.
		/// </summary>
		private List<MemberInfo> GetMembers()
		{
			List<MemberInfo> inf = new List<MemberInfo>();
			inf.AddRange(infMyType.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static));
			inf.AddRange(infMyType.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static));
			return inf;
		}
		private object GetValue(MemberInfo inf)
		{
			if(inf.MemberType == MemberTypes.Field)
			{
				return ((FieldInfo)inf).GetValue(this);
			}
			else if(inf.MemberType == MemberTypes.Property)
			{
				return ((PropertyInfo)inf).GetValue(this, null);
			}
			return null;
		}
		private void SetValue(MemberInfo inf, object obj)
		{
			if(inf.MemberType == MemberTypes.Field)
			{
				((FieldInfo)inf).SetValue(this, obj);
			}
			if(inf.MemberType == MemberTypes.Property)
			{
				((PropertyInfo)inf).SetValue(this, obj, null);
			}
		}
		private Type MemberType(MemberInfo inf)
		{
			if(inf.MemberType == MemberTypes.Field)
			{
				return ((FieldInfo)inf).FieldType;
			}
			else if(inf.MemberType == MemberTypes.Property)
			{
				return ((PropertyInfo)inf).PropertyType;
			}
			return null;
		}

		/// <summary>
		/// Any exception is swallowed and only false is returned; no error is reported, unlike the
		/// path-based Save().
		/// </summary>
		public virtual bool Save(Stream stream)
		{
			try
			{
				Xml xml;
				if(this.GenerateXml(out xml) == false || xml == null)
				{
					return false;
				}

				xml.Save(stream);
			}
			catch
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Failures after the path check return the result of Report.Error rather than a fixed
		/// false.
		/// </summary>
		public virtual bool Save()
		{
			if(string.IsNullOrEmpty(infFileFullPath))
			{
				return false;
			}
			if(this.CreateDirectories() == false)
			{
				return Report.Error(global::Common.Resources.Errors.FileFailedToSave, infFileFullPath);
			}

			try
			{
				Xml xml;
				if(this.GenerateXml(out xml) == false || xml == null)
				{
					return Report.Error(global::Common.Resources.Errors.FileFailedToSave, infFileFullPath);
				}

				return xml.Save(infFileFullPath);
			}
			catch
			{
				return Report.Error(global::Common.Resources.Errors.FileFailedToSave,infFileFullPath);
			}
		}
		/// <summary>
		/// Only the first InfoField on a member is used; outXml stays null unless every marked
		/// member was written.
		/// </summary>
		private bool GenerateXml(out Xml outXml)
		{
			outXml = null;
			Xml xml = new Xml();
			CultureInfo culture = CultureInfo.InvariantCulture;
			XmlElement element = xml.SaveHeader(infVersion, culture);
			if(element == null)
			{
				return false;
			}

			List<MemberInfo> inf = GetMembers();
				
			foreach(MemberInfo i in inf)
			{
				object[] attrs = i.GetCustomAttributes(typeof(InfoField), false);
				if(attrs != null && attrs.Length > 0)
				{
					InfoField iField = attrs[0] as InfoField;
					object inVar = GetValue(i);	
					if(add(xml,element,iField,0,inVar,culture) == false)
					{
						return false;
					}
				}
			}

			outXml = xml;
			return true;
		}


		/// <summary>
		/// tags[tagID] names the element at nesting depth tagID. For a List&lt;int&gt; {1,2} with
		/// tags {"Items","Item"} the output is an Items element holding two Item elements, 1 and 2.
		/// If a collection nests deeper than the tags supplied, false is returned and the whole
		/// save stops. A string is not an ICollection, so it is written as text.
		/// </summary>
		protected bool add(Xml xml, XmlElement element, InfoField iField,
			int tagID, object inVar, CultureInfo culture)
		{
			if(inVar != null && typeof(ICollection).IsAssignableFrom(inVar.GetType()))
			{
				if(iField.nTags <= tagID)
				{
					return false;
				}
				element = xml.AddElement(element, iField.tags[tagID], null);
				foreach(object obj in (ICollection)inVar)
				{
					if(add(xml, element, iField, tagID+1, obj, culture) == false)
					{
						return false;
					}
				}
				return true;
			}
			
			if(iField.nTags <= tagID)
			{
				return false;
			}
			if(inVar == null)
			{
				// A null value still writes an empty element, so the tag is present in the file.
				xml.AddElement(element, iField.tags[tagID], null);
			}
			else
			{
				// IFormattable values such as numbers and dates use the invariant culture, so the
				// text reads back the same on machines with other locale settings.
				IFormattable obj = inVar as IFormattable;
				string data = obj == null ? inVar.ToString() : obj.ToString(null, culture);
				xml.AddElement(element, iField.tags[tagID], data);
			}
			return true;
		}


		/// <summary>
		/// Exceptions and load failures both give false with no error report.
		/// </summary>
		public virtual bool Load(Stream stream)
		{
			try
			{
				Xml xml = new Xml();
				if(xml.Load(stream) == false || xml.DocumentElement == null)
				{
					return false;
				}

				return this.ParseXml(xml);
			}
			catch
			{
				return false;
			}
		}
		public virtual bool Load()
		{
			if(string.IsNullOrEmpty(infFileFullPath))
			{
				return false;
			}

			try
			{
				Xml xml = new Xml();
				if(xml.Load(infFileFullPath) == false || xml.DocumentElement == null)
				{
					return false;
				}
			
				return ParseXml(xml);
			}
			catch
			{
				return Report.Error(global::Common.Resources.Errors.ParseError, infFileFullPath);
			}
		}

		/// <summary>
		/// The culture variable is replaced by the culture read from the header, so values are
		/// converted with the culture stored in the file.
		/// </summary>
		private bool ParseXml(Xml xml)
		{
			CultureInfo culture = CultureInfo.InvariantCulture;
			XmlElement root = xml.LoadHeader(out this.infVersionParsed, out culture);

			if(root == null)
			{
				return Report.Error(global::Common.Resources.Errors.ParseError, this.infFileFullPath);
			}

			// With infVersion 3, a file at version 4 is rejected and one at version 2 loads.
			if(this.infVersion >= 0 && this.infVersionParsed > this.infVersion)
			{
				return Report.Error(global::Common.Resources.Errors.FileWrongXMLVersion,
					this.infFileFullPath , this.infVersionParsed);
			}

			foreach(XmlNode nChild in root.ChildNodes)
			{
				// Elements with no matching member are skipped, and a value that fails to convert
				// (null) leaves the member's current value untouched.
				MemberInfo inf = this.findField(nChild.Name);
				if(inf == null)
				{
					continue;
				}
				
				{
					object obj = parse(nChild,this.MemberType(inf),culture);
					if(obj != null)
					{
						this.SetValue(inf,obj);
					}
				}
			}
			return true;
		}
		
		
		/// <summary>
		/// Only tags[0] is compared; members are scanned again on every call, and the first match
		/// wins if two members share a tag.
		/// </summary>
		protected MemberInfo findField(string tagName)
		{
			List<MemberInfo> inf = GetMembers();
						
			foreach(MemberInfo i in inf)
			{
				object[] attrs = i.GetCustomAttributes(typeof(InfoField), false);
				if(attrs != null && attrs.Length > 0)
				{
					InfoField iField = attrs[0] as InfoField;
					if(iField.nTags != 0)
					{
						if(iField.tags[0] == tagName)
						{
							return i;
						}
					}
				}
			}
			return null;
		}

		protected static object Convert(string input, Type type,CultureInfo culture)
		{
			// IsValid is checked first so bad text yields null instead of an exception from
			// ConvertFromString.
			TypeConverter c = TypeDescriptor.GetConverter(type);
			if(c != null && c.IsValid(input))
			{
				return c.ConvertFromString(null,culture,input);
			}
			return null;
		}
		
		/// <summary>
		/// A leaf becomes a single converted value; otherwise only IList types are built, and any
		/// exception, including from a nested child, makes the whole result null.
		/// </summary>
		protected static object parse(XmlNode element, Type type, CultureInfo culture)
		{
			if(Xml.IsLeaf(element))
			{
				return Convert(element.InnerText,type,culture);
			}

			try
			{
				int n = element.ChildNodes.Count;
					
				if(typeof(IList).IsAssignableFrom(type) == false)
				{
					return null;
				}

				IList list = null;
				Type innerType = null;
				if(type.IsArray)
				{
					innerType = type.GetElementType();
					list = (IList)Array.CreateInstance(innerType, n);
				}
				else
				{
					// Generic lists start empty. They are padded with n default items so the indexed
					// assignments below stay in range. Single() throws for types with more than
					// one generic argument, and the catch turns that into null.
					innerType = type.GetGenericArguments().Single();
					list = (IList)Activator.CreateInstance(type);
					object pad = innerType.IsValueType ? Activator.CreateInstance(innerType) : null;
					for(int i=0;i<n;i++)
					{
						list.Add(pad);
					}
				}

				// Children are matched to items by position only; their element names are not
				// checked, and a child that fails to parse leaves a null entry.
				for(int i=0;i<n;i++)
				{
					list[i] = parse(element.ChildNodes[i], innerType, culture);
				}
				return (object)list;
			}
			catch
			{
				return null;
			}
		}
		#endregion

		#region Directories -----------------------------------------------------

		/// <summary>
		/// String members are treated as paths relative to infDir and collections are searched for
		/// such strings; the first failing directory stops the walk.
		/// </summary>
		public bool CreateDirectories()
		{
			if(Files.CreateDirectory(this.infDir) == false)
			{
				return false;
			}

			List<MemberInfo> inf = GetMembers();
	
			foreach(MemberInfo i in inf)
			{
				object[] attrs = i.GetCustomAttributes(typeof(InfoField), false);
				if(attrs != null && attrs.Length > 0)
				{
					object inVar = GetValue(i);	
					if(this.CreateDirectories(inVar) == false)
					{
						return false;
					}
				}
			}
			return true;
		}
		
		protected bool CreateDirectories(object inVar)
		{
			if(inVar == null)
			{
				return true;
			}

			Type t = inVar.GetType();
			if((t == typeof(string)) == true)
			{
				string str = (string)inVar;
				if(string.IsNullOrEmpty(str))
				{
					return true;
				}

				string strDir = null;
				try
				{
					// A path with invalid characters makes GetDirectoryName throw; that is treated
					// as needing no folder.
					strDir = System.IO.Path.GetDirectoryName(str);
				}
				catch
				{
					return true;
				}

				// A bare file name such as "a.txt" has no directory part, so nothing is created;
				// "logs/a.txt" creates infDir/logs.
				if(string.IsNullOrEmpty(strDir))
				{
					return true;
				}

				// Path.Combine returns strDir alone when it is rooted, so absolute paths are
				// created as given.
				if(Files.CreateDirectory(Path.Combine(this.infDir,strDir)) == false)
				{
					return false;
				}

				return true;
			}
			else if(typeof(ICollection).IsAssignableFrom(t) == true)
			{
				foreach(object obj in (ICollection)inVar)
				{
					if(this.CreateDirectories(obj) == false)
					{
						return false;
					}
				}

				return true;
			}
			return true;
		}


		// parse

		public static object Parse(string infFileFullPath, string rootTag, Type type)
		{
			if(string.IsNullOrEmpty(infFileFullPath))
			{
				return false;
			}

			try
			{
				Xml xml = new Xml();
				if(xml.Load(infFileFullPath) == false || xml.DocumentElement == null)
				{
					return false;
				}
				int parsedVersion = 0;
                CultureInfo culture = CultureInfo.InvariantCulture;
				XmlElement common = xml.LoadHeader(out parsedVersion, out culture);

				if(common == null)
				{
					return Report.Error(global::Common.Resources.Errors.ParseError, infFileFullPath);
				}

				foreach(XmlNode nChild in common.ChildNodes)
				{
					if(nChild.Name != rootTag)
					{
						continue;
					}

					// Only the first child named rootTag is parsed.
					return parse(nChild, type, culture);
				}
				return null;
			}
			catch
			{
				return Report.Error(global::Common.Resources.Errors.ParseError, infFileFullPath);
			}
		}
		
		#endregion
	}
}
