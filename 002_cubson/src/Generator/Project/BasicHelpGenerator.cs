/*
 * Writes two static help pages, help.html and delegate.html, into language/<lang>/help under the
 * given base path. Generate calls GenerateIndex then GenerateDelegate; each opens its own file,
 * writes fixed HTML and closes it, and a failure to open one file does not stop the other from
 * being tried.
 */
using System;
using System.IO;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Generator;

namespace cubson.Generator.Project
{
	/// <summary>
	/// Generator for `/mod_path/language/english/help/&lt;any&gt;.html`
	/// </summary>
	public class BasicHelpGenerator : IProjectGenerator
	{
		/// <summary>
		/// Defaults to 'english' when the parameterless constructor is used.
		/// </summary>
		private string	mLangName = "english";

		public BasicHelpGenerator()
		{
		}

		public BasicHelpGenerator(string lang)
		{
			mLangName = lang;
		}

		public string GetDirectory()
		{
			return "/language/" +  mLangName + "/help";
		}

		public void Generate(string basePath,Logger logger)
		{
			GenerateIndex(basePath,logger);
			GenerateDelegate(basePath,logger);
		}

		protected void GenerateIndex(string basePath ,Logger logger)
		{
			FileStream stream;
			try{
				// FileMode.Create truncates an existing file; a missing help directory makes the
				// constructor throw, which lands in the catch below.
				stream = new FileStream(basePath + "/" + GetDirectory() + "/help.html",FileMode.Create);
			}catch(Exception e){
				// With a logger the error is recorded and the page is skipped; without one the
				// exception is rethrown to the caller.
				if(logger != null){
					logger.AddError(e.Message);
					logger.AddError("Could not save to: " + basePath);
					return;
				}else{
					throw e;
				}
			}

			StreamWriter out1 = new StreamWriter(stream);
			out1.WriteLine("<h4>Input the title here</h4>");
			out1.WriteLine("<h5>Summary</h5>");
			out1.WriteLine("<p>Even if the help is poor, some information shall help users. Try writing. Take it easy.</p>");
			// The link goes through the template's helpurl modifier so it resolves to
			// delegate.html at display time.
			out1.WriteLine("<h5><a href=\"<{\"delegate.html\"|helpurl}>\">Delegate List</a></h5>");
			out1.Close();
			stream.Close();
		}

		protected void GenerateDelegate(string basePath, Logger logger)
		{
			FileStream stream;
			try{
				stream = new FileStream(basePath + "/" + GetDirectory() + "/delegate.html",FileMode.Create);
			}catch(Exception e){
				if(logger != null){
					logger.AddError(e.Message);
					logger.AddError("Could not save to: " + basePath);
					return;
				}else{
					throw e;
				}
			}

			StreamWriter out1 = new StreamWriter(stream);

			// The module name is taken as the text after the last '/' of basePath:
			// '/out/modules/foo' gives 'foo'; a path without '/' gives LastIndexOf -1, so the
			// whole string is used.
			string dirname		= basePath.Substring(basePath.LastIndexOf('/') + 1);
			string ucdirname		= XoopsUtils.Ucfirst(dirname);

			out1.WriteLine("<h4>Delegate List</h4>");
			out1.WriteLine("");
			out1.WriteLine("<h5>Module." + dirname + ".Global.Event.GetAssetManager</h5>");
			out1.WriteLine("<dl>");
			out1.WriteLine("  <dt>" + ucdirname + "_AssetManager</dt><dd>&$obj</dd>");
			out1.WriteLine("  <dt>string</dt><dd>$dirname</dd>");
			out1.WriteLine("</dl>");
			out1.WriteLine("");

			out1.WriteLine("<h5>Module." + dirname + ".Global.Event.Exception.ActionNotFound</h5>");
			out1.WriteLine("<dl>");
			out1.WriteLine("  <dt>string</dt><dd>$dirname</dd>");
			out1.WriteLine("</dl>");
			out1.WriteLine("");

			// This heading is written exactly as shown, braces included, because this generator
			// applies no placeholder filter.
			out1.WriteLine("<h5>Module.{dirname}.Event.Exception.ActionNotFound</h5>");
			out1.WriteLine("<dl>");
			out1.WriteLine("  <dt>void</dt>");
			out1.WriteLine("</dl>");
			out1.WriteLine("");

			out1.WriteLine("<h5>Module." + dirname + ".Global.Event.Exception.Preparation</h5>");
			out1.WriteLine("<dl>");
			out1.WriteLine("  <dt>string</dt><dd>$dirname</dd>");
			out1.WriteLine("</dl>");
			out1.WriteLine("");

			out1.WriteLine("<h5>Module.{dirname}.Event.Exception.Preparation</h5>");
			out1.WriteLine("<dl>");
			out1.WriteLine("  <dt>void</dt>");
			out1.WriteLine("</dl>");
			out1.WriteLine("");

			out1.WriteLine("<h5>Module." + dirname + ".Global.Event.Exception.Permission</h5>");
			out1.WriteLine("<dl>");
			out1.WriteLine("  <dt>string</dt><dd>$dirname</dd>");
			out1.WriteLine("</dl>");
			out1.WriteLine("");

			out1.WriteLine("<h5>Module.{dirname}.Event.Exception.Permission</h5>");
			out1.WriteLine("<dl>");
			out1.WriteLine("  <dt>void</dt>");
			out1.WriteLine("</dl>");

			out1.Close();
			stream.Close();
		}
	}
}
