/*
 * Keeps one lazily created settings object that holds a base directory and creates or reads XML
 * files inside it. SetProfilePath must come before Init, because every file path is built by
 * appending the file name straight onto that directory string, so the string needs its trailing
 * separator. Init makes sure RotateAxis.xml exists with an empty RotateAxis root. GetValueFromXML
 * reloads the named file on each call and returns the text of one node beneath the root.
 */
using UnityEngine;
using System.Xml;
using System;
using static Sensor.ValsatoDebugInDll;

namespace Sensor
{
	/// <summary>
	/// 存档类型
	/// </summary>
	internal class Profile
	{
		private static Profile m_profile;
		/// <summary>
		/// Created on first access; the constructor is private, so this getter is the only place an
		/// instance is made.
		/// </summary>
		public static Profile m_Profile
		{
			get
			{
				if( m_profile == null )
				{
					m_profile = new Profile();
				}
				return m_profile;
			}
		}
		private  string path ;
		private string file ;

		private const string file_name = "profile.xml";

		XmlDocument xml;
		XmlElement root;
		
		public string GetProfilePath()
		{
			return this.path;
		}

		public void SetProfilePath( string path )
		{
			this.path = path;
		}
		
		
		private Profile()
		{
		}

		/// <summary>
		/// 创建存档
		/// </summary>
		private void CreateProfile()
		{
			
			if (  path == null )
			{
				return ;
			}
			try
			{
				if ( !System.IO.Directory.Exists( path ) )
				{
					System.IO.Directory.CreateDirectory( path );  
				}

				this.file = this.path + file_name ;

				if ( !System.IO.File.Exists ( this.file ) )
				{
					System.IO.File.Create( this.file ).Close();
				}
			}
			catch( Exception e )
			{
				Manager.AddMessage( "存档创建失败：" + e.Message);
				return;
			}
			InitXML();
			Manager.AddMessage( "创建存档成功");
		}

		/// <summary>
		/// 放在初始化里面执行
		/// </summary>
		public void Init()
		{
			InitXML();
		}

		/// <summary>
		/// 初始化XML存档
		/// </summary>
		private void InitXML()
		{
			CreateXML( this.path , "RotateAxis.xml" , "RotateAxis");
		}

		/// <summary>
		/// 创建XML文件
		/// </summary>
		/// <param name="path">Path.</param>
		private void CreateXML( string path , string name , string root_tag )
		{
			var full_path = path + name;
			// An existing file is left untouched, so stored values survive repeated Init calls.
			if ( !System.IO.File.Exists( full_path ))
			{
				var xml_doc = new XmlDocument();
				var xml_dec = xml_doc.CreateXmlDeclaration("1.0" , "UTF-8" , null);
				xml_doc.AppendChild( xml_dec );
				var first_element = xml_doc.CreateElement( root_tag );
				xml_doc.AppendChild( first_element );
				xml_doc.Save ( full_path );
			}
		}

		/// <summary>
		/// 加载XML文件
		/// </summary>
		/// <param name="file_path">File path.</param>
		/// <param name="file_name">File name.</param>
		private void LoadXML( string file_path , string file_name )
		{
			var path = file_path + file_name;
			Manager.AddMessage( "路径：" + path);
			// Cleared first so that a missing file leaves no root from an earlier load, and the
			// caller then returns an empty string.
			root = null;
			if ( System.IO.File.Exists( path ) )
			{
				if ( xml != null ) xml = null;
				xml = new XmlDocument();
				// Turns off resolving external resources such as DTDs while loading.
				xml.XmlResolver = null;
				xml.Load( path );
				root = xml.DocumentElement;
			}
		}
		public string GetValueFromXML( string profile_name , string tag )
		{
			string revalue = "";
			LoadXML ( this.path , profile_name );
			if ( root != null ) 
			{
				// tag is an XPath expression evaluated relative to the root element; only the
				// first match is read.
				var node = root.SelectSingleNode( tag );
				if( node != null )
				{
					revalue = node.InnerText;
				}
			}
			return revalue;
		}
	}
}
