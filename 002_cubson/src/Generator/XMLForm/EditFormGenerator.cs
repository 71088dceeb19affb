/*
 * Generates the XML action form for one database model. The file is named after the model in lower
 * case plus _edit.xml and saved under .xml or admin/.xml. Each supported field adds a
 * form-property line at once, while its validation rules are gathered in a separate list and
 * written after the form-bean closes, inside form-validation. While building, it runs addlang
 * commands through Cubson.Run for the required error, for each field's label and, where a property
 * matches, for the object_exist error.
 */
using System;
using System.Collections.Generic;

using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.SourceTemplate;

namespace cubson.Generator.XMLForm{
	public class EditFormGenerator : ModelParsingGenerator
	{
		/// <summary>
		/// Chooses both the prefix of the form-bean name and the save directory.
		/// </summary>
		bool mIsAdmin;
		protected bool IsAdmin
		{
			get{return mIsAdmin;}
		}

		public EditFormGenerator(DatabaseDataModel model,string dirname,bool isAdmin) : base(model,dirname)
		{
			mIsAdmin = isAdmin;
		}

		public override string GetDirectory()
		{
			if(!mIsAdmin){
				return ".xml";
			}else{
				return "admin/.xml";
			}
		}

		public override void Generate(string basePath,Logger logger)
		{
			List<string> formValidationArray = new List<string>();

			PlaneFileTemplate formFile = new PlaneFileTemplate(mModel.Name.ToLower()+"_edit.xml");

			formFile.AppendCode("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
			formFile.AppendCode("<cubson-dynaactionform>");
			if(IsAdmin){
				formFile.AppendCode("	<form-bean name=\"Admin_{Name}EditForm\" type=\"XCube_ActionForm\">");
			}else{
				formFile.AppendCode("	<form-bean name=\"{Name}EditForm\" type=\"XCube_ActionForm\">");
			}

			// The required error message is registered even when no field ends up required.
			Cubson.Run("addlang error required");
			
			foreach(Field field in mModel.Fields){
				Cubson.Run("addlang lang "+field.Name);

				// A field is required when its own flag says so or when it is a primary key.
				// objectExist comes from a model property whose Key equals the field name, and the
				// last matching property is the one kept.
				Depends depends = new Depends();
				if(field.Required){
					depends.required = true;
				}

				foreach(string primaryKey in mModel.PrimaryKeys){
					if(primaryKey == field.Name){
						depends.required = true;
					}
				}

				Property property = null;
				foreach(Property prop in mModel.Properties){
					if(prop.Key==field.Name){
						property = prop;
						depends.objectExsist = true;
					}
				}

				// Field types other than int, bool, string, text and float produce neither a
				// form-property nor a validation entry.
				if(field.Type=="int"){
					formFile.AppendCode("		<form-property name=\""+field.Name+"\" type=\"Int\" />");

					// Fields with these timestamp names get a form-property but no validation
					// entry.
					if(field.Name!="create_unixtime"
					&&field.Name!="posttime"
					&&field.Name!="update_unixtime"
					&&field.Name!="updatetime"){
						formValidationArray.Add("		<field property=\""+field.Name+"\" depends=\""+depends.ToString()+"\">");
						if(depends.required){
							// Keys use the upper-case dirname and the upper-case field name. For
							// dirname news and field title, this becomes const._MD_NEWS_LANG_TITLE
							// after filtering.
							formValidationArray.Add("			<arg0 key=\"const._MD_{DIRNAME}_LANG_"+field.Name.ToUpper()+"\" />");
							formValidationArray.Add("			<msg name=\"required\" key=\"const._MD_{DIRNAME}_ERROR_REQUIRED\" />");
						}

						if(property!=null){
							// The label argument is written only once, so it is added here only
							// when the required branch has not already added it.
							if(!depends.required){
								formValidationArray.Add("			<arg0 key=\"const._MD_{DIRNAME}_LANG_"+field.Name.ToUpper()+"\" />");
							}
							formValidationArray.Add("			<msg name=\"objectExist\" key=\"const._MD_{DIRNAME}_ERROR_OBJECT_EXIST\" />");
							formValidationArray.Add("			<var name=\"handler\" value=\""+property.EntityName+"\" />");
							formValidationArray.Add("			<var name=\"module\" value=\"{dirname}\" />");

							Cubson.Run("addlang error object_exist");
						}

						formValidationArray.Add("		</field>");
					}
				}else if(field.Type=="bool"){
					// Bool fields get no validation entry at all.
					formFile.AppendCode("		<form-property name=\""+field.Name+"\" type=\"Bool\" />");
				}else if(field.Type=="string"){
					formFile.AppendCode("		<form-property name=\""+field.Name+"\" type=\"String\" />");
					// Every string field gets the maxlength rule. Its label argument is therefore
					// always written, the limit comes from the field's Length, and arg1 refers to
					// that limit through ${var:maxlength}.
					depends.maxlength = true;
					formValidationArray.Add("		<field property=\""+field.Name+"\" depends=\""+depends.ToString()+"\">");
					if(depends.required || depends.maxlength){
						formValidationArray.Add("			<arg0 key=\"const._MD_{DIRNAME}_LANG_"+field.Name.ToUpper()+"\" />");
					}
					if(depends.required){
						formValidationArray.Add("			<msg name=\"required\" key=\"const._MD_{DIRNAME}_ERROR_REQUIRED\" />");
					}
					if(depends.maxlength){
						formValidationArray.Add("			<arg1 name=\"maxlength\" key=\"${var:maxlength}\" />");
						formValidationArray.Add("			<msg name=\"maxlength\" key=\"const._MD_{DIRNAME}_ERROR_MAXLENGTH\" />");
						formValidationArray.Add("			<var name=\"maxlength\" value=\""+field.Length+"\" />");
					}
					// For string fields, the objectExist rule carries only the handler var.
					if(property!=null){
						if(!depends.required && !depends.maxlength){
							formValidationArray.Add("			<arg0 key=\"const._MD_{DIRNAME}_LANG_"+field.Name.ToUpper()+"\" />");
						}
						formValidationArray.Add("			<msg name=\"objectExist\" key=\"const._MD_{DIRNAME}_ERROR_OBJECT_EXIST\" />");
						formValidationArray.Add("			<var name=\"handler\" value=\""+property.EntityName+"\" />");
					}
					formValidationArray.Add("		</field>");
				}else if(field.Type=="text"){
					formFile.AppendCode("		<form-property name=\""+field.Name+"\" type=\"Text\" />");

					// Text fields are validated only for required. A text field without that rule
					// still gets an empty depends attribute and an empty field element.
					formValidationArray.Add("		<field property=\""+field.Name+"\" depends=\""+depends.ToString()+"\">");
					if(depends.required){
						formValidationArray.Add("			<arg0 key=\"const._MD_{DIRNAME}_LANG_"+field.Name.ToUpper()+"\" />");
						formValidationArray.Add("			<msg name=\"required\" key=\"const._MD_{DIRNAME}_ERROR_REQUIRED\" />");
					}
					formValidationArray.Add("		</field>");
				}else if(field.Type=="float"){
					formFile.AppendCode("		<form-property name=\""+field.Name+"\" type=\"Float\" />");

					formValidationArray.Add("		<field property=\""+field.Name+"\" depends=\""+depends.ToString()+"\">");
					if(depends.required){
						formValidationArray.Add("			<arg0 key=\"const._MD_{DIRNAME}_LANG_"+field.Name.ToUpper()+"\" />");
						formValidationArray.Add("			<msg name=\"required\" key=\"const._MD_{DIRNAME}_ERROR_REQUIRED\" />");
					}
					if(property!=null){
						if(!depends.required){
							formValidationArray.Add("			<arg0 key=\"const._MD_{DIRNAME}_LANG_"+field.Name.ToUpper()+"\" />");
						}
						formValidationArray.Add("			<msg name=\"objectExist\" key=\"const._MD_{DIRNAME}_ERROR_OBJECT_EXIST\" />");
						formValidationArray.Add("			<var name=\"handler\" value=\""+property.EntityName+"\" />");
					}
					formValidationArray.Add("		</field>");
				}
			}

			formFile.AppendCode("	</form-bean>");
			formFile.AppendCode("	<form-validation>");

			// Validation entries follow the form-bean in the order the fields were visited.
			foreach(string formValidation in formValidationArray){
				formFile.AppendCode(formValidation);
			}

			formFile.AppendCode("	</form-validation>");
			formFile.AppendCode("</cubson-dynaactionform>");
			
			formFile.Render(filter);
			formFile.SaveTo(basePath+"/"+GetDirectory(),logger);
		}

		/// <summary>
		/// Fills the form-bean name and message-key placeholders. {DIRNAME} gets the upper-case
		/// dirname, {Name} gets ucfirst of the model name, and {NAME} gets ucfirst of the
		/// upper-cased model name.
		/// </summary>
		private string filter(string line)
		{
			line = line.Replace("{DIRNAME}",mDirname.ToUpper());
			line = line.Replace("{Name}",ucfirst(mModel.Name));
			line = line.Replace("{NAME}",ucfirst(mModel.Name.ToUpper()));

			return line;
		}
	}

	/// <summary>
	/// Collects which validation rules apply to one field; ToString joins the flags that are set
	/// into the depends attribute.
	/// </summary>
	class Depends{
		public bool required = false;
		public bool maxlength = false;
		public bool objectExsist = false;

		/// <summary>
		/// Lists each rule that holds, in the order required, maxlength, objectExist.
		/// </summary>
		public override string ToString(){
			if(required && maxlength && objectExsist){
				return "required,maxlength,objectExist";
			}else if(required && maxlength){
				return "required,maxlength";
			}else if(required && objectExsist){
				return "required,objectExist";
			}else if(maxlength && objectExsist){
				return "maxlength,objectExist";
			}else if(required){
				return "required";
			}else if(maxlength){
				return "maxlength";
			}else if(objectExsist){
				return "objectExist";
			}else{
				return "";
			}
		}
	}
}
