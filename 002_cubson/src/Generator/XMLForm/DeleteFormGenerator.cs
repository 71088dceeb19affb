/*
 * Generates {model}_delete.xml, a cubson-dynaactionform description of the delete form, saved
 * under .xml or admin/.xml. Generate walks the model's fields and emits a form-property only for
 * primary-key fields. It collects their validation rules in a separate list, which is written
 * after the form-bean so both sections keep the same field order. Each required rule also
 * registers the field's lang constant and the required error constant through addlang. filter
 * replaces {DIRNAME} and {Name} when the file is rendered.
 */
using System;
using System.Collections.Generic;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.SourceTemplate;
using ZendeNo.ExtoolsD;

namespace cubson.Generator.XMLForm
{
	public class DeleteFormGenerator : ModelParsingGenerator
	{
		/// <summary>
		/// Decides both the output directory and whether the form-bean name gets the Admin_ prefix.
		/// </summary>
		private bool mIsAdmin;

		public DeleteFormGenerator(ZendeNo.ExtoolsD.Object.DatabaseDataModel model, string dirname, bool isAdmin)
			: base(model, dirname)
		{
			mIsAdmin = isAdmin;
		}

		public override string GetDirectory()
		{
			return ( mIsAdmin )? "admin/.xml": ".xml";
		}

		public override void Generate(string basePath, ZendeNo.ExtoolsD.Logger logger)
		{
			List<string> vFormValidation = new List<string>();

			//xxxx_delete.xml
			PlaneFileTemplate file = new PlaneFileTemplate(mModel.Name.ToLower() + "_delete.xml");
			file.AppendCode("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
			file.AppendCode("<cubson-dynaactionform>");
			if (mIsAdmin)
			{
				file.AppendCode("\t<form-bean name=\"Admin_{Name}DeleteForm\" type=\"XCube_ActionForm\">");
			} else {
				file.AppendCode("\t<form-bean name=\"{Name}DeleteForm\" type=\"XCube_ActionForm\">");
			}

			bool isKey;
			foreach (Field field in mModel.Fields)
			{
				isKey = false;
				// A field counts as a key if its name equals any primary-key name; with several
				// keys, each matching field gets its own entries.
				foreach (string fk in mModel.PrimaryKeys)
				{
					if (fk == field.Name)
					{
						isKey = true;
					}
				}
				if (isKey)
				{ //プライマリーキーのみエレメントを増やす
					Depends depends = new Depends();
					// Every key field is marked required, so the required branches below always
					// run.
					depends.required = true;

					// Types map to the form-property types Int, Bool, String, Text and Float. A
					// bool key gets a property but no validation entry, and a key of any other
					// type gets neither.
					if (field.Type == "int")
					{
						file.AppendCode("\t\t<form-property name=\"" + field.Name + "\" type=\"Int\" />");
						vFormValidation.Add("\t\t<field property=\"" + field.Name + "\" depends=\"" + depends.ToString() + "\">");
						if (depends.required)
						{
							// For a key named id under dirname foo, this becomes
							// const._MD_FOO_LANG_ID once filter runs.
							vFormValidation.Add("\t\t\t<arg0 key=\"const._MD_{DIRNAME}_LANG_" + field.Name.ToUpper() + "\" />");
							vFormValidation.Add("\t\t\t<msg name=\"required\" key=\"const._MD_{DIRNAME}_ERROR_REQUIRED\" />");
							// addlang runs once per key field, so the required error constant can
							// be requested several times.
							Cubson.Run("addlang lang " + field.Name);
							Cubson.Run("addlang error required");
						}
						vFormValidation.Add("\t\t</field>");
					}
					else if (field.Type == "bool")
					{
						file.AppendCode("\t\t<form-property name=\"" + field.Name + "\" type=\"Bool\" />");
					}
					else if (field.Type == "string")
					{
						file.AppendCode("\t\t<form-property name=\"" + field.Name + "\" type=\"String\" />");
						// Only string keys add a maxlength rule to depends.
						depends.maxlength = true;
						vFormValidation.Add("\t\t<field property=\"" + field.Name + "\" depends=\"" + depends.ToString() + "\">");

						if (depends.required)
						{
							vFormValidation.Add("\t\t\t<arg0 key=\"const._MD_{DIRNAME}_LANG_" + field.Name.ToUpper() + "\" />");
							vFormValidation.Add("\t\t\t<msg name=\"required\" key=\"const._MD_{DIRNAME}_ERROR_REQUIRED\" />");
							Cubson.Run("addlang lang " + field.Name);
							Cubson.Run("addlang error required");
						}
						vFormValidation.Add("\t\t</field>");
					}
					else if (field.Type == "text")
					{
						file.AppendCode("\t\t<form-property name=\"" + field.Name + "\" type=\"Text\" />");
						vFormValidation.Add("\t\t<field property=\"" + field.Name + "\" depends=\"" + depends.ToString() + "\">");
						if (depends.required)
						{
							vFormValidation.Add("\t\t\t<arg0 key=\"const._MD_{DIRNAME}_LANG_" + field.Name.ToUpper() + "\" />");
							vFormValidation.Add("\t\t\t<msg name=\"required\" key=\"const._MD_{DIRNAME}_ERROR_REQUIRED\" />");
							Cubson.Run("addlang lang " + field.Name);
							Cubson.Run("addlang error required");
						}
						vFormValidation.Add("\t\t</field>");
					}
					else if (field.Type == "float")
					{
						file.AppendCode("\t\t<form-property name=\"" + field.Name + "\" type=\"Float\" />");
						vFormValidation.Add("\t\t<field property=\"" + field.Name + "\" depends=\"" + depends.ToString() + "\">");
						if (depends.required)
						{
							vFormValidation.Add("\t\t\t<arg0 key=\"const._MD_{DIRNAME}_LANG_" + field.Name.ToUpper() + "\" />");
							vFormValidation.Add("\t\t\t<msg name=\"required\" key=\"const._MD_{DIRNAME}_ERROR_REQUIRED\" />");
							Cubson.Run("addlang lang " + field.Name);
							Cubson.Run("addlang error required");
						}
						vFormValidation.Add("\t\t</field>");
					}

				}
			}
			file.AppendCode("\t</form-bean>");
			file.AppendCode("\t<form-validation>");

			foreach (string line in vFormValidation)
			{
				file.AppendCode(line);
			}
			file.AppendCode("\t</form-validation>");
			file.AppendCode("</cubson-dynaactionform>");

			file.Render(new TemplateRenderFilter(this.filter));
			file.SaveTo(basePath +"/"+ GetDirectory(), logger);
		}

		private string filter(string line)
		{
			// Only these two placeholders are replaced; for dirname foo, {DIRNAME} becomes FOO.
			line = line.Replace("{DIRNAME}", mDirname.ToUpper());
			line = line.Replace("{Name}", ucfirst(mModel.Name)); // デフォルト
			return line;
		}


	}
}
