/*
 * Builds one PHP source file for a XOOPS module from the database model, holding an object class
 * and its handler class. Generate creates the object class first, because the handler's mClass
 * property takes its name from that class. Both classes get mDirname as their namespace. The file
 * is rendered and then saved under basePath plus GetDirectory().
 */
using System;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.Legacy;
using ZendeNo.ExtoolsD.SourceTemplate;

namespace cubson.Generator
{
    /// <summary>
    /// データベースのモデルからXOOPSオブジェクトのPHPソースコードを生成します
    /// </summary>
    public class XoopsObjectGenerator : ModelParsingGenerator
    {
        public XoopsObjectGenerator(DatabaseDataModel model, string dirname) : base(model, dirname)
        {
        }

        /// <summary>
        /// Relative folder that Generate appends to basePath when saving.
        /// </summary>
        public override string GetDirectory() { return "class/handler"; }

        public override void Generate(string basePath, Logger logger)
        {
            FileTemplate soc = new FileTemplate(mDirname, ucfirst(mModel.Name)+".class.php");
            soc.IsGuard = true;
            // Built before the handler, since CreateHandlerClass reads this class's name.
            ClassTemplate cot = CreateObjectClass();
            soc.AddClass(cot);
            soc.AddClass(CreateHandlerClass(cot));
            // Render runs before SaveTo, so the rendered output is what gets written.
            soc.Render();
            soc.SaveTo(basePath+"/"+GetDirectory(), logger);
        }

        private ClassTemplate CreateObjectClass()
        {
            //////////////////////////////////////
            // オブジェクトクラス
            //
            ClassTemplate cot = new ClassTemplate(ucfirst(mModel.Name)+"Object","XoopsSimpleObject");
            cot.Namespace = mDirname;
			SimpleObjectModel som = new SimpleObjectModel(mModel);

            //
            // オブジェクトクラスのコンストラクタ
            //
            ParamType[] voidParam = new ParamType[1];
            // The single entry has only its type set to void, and its name is left unset.
            voidParam[0].type = "void";
            MethodTemplate constructor = new MethodTemplate(cot, AccessLevel.PUBLIC, false, cot.GetClassName(), voidParam, "void");
            foreach(var field in som.Fields) {
                string is_notnull = field.Required ? "true" : "false";
                // Field types other than the five listed here add no initVar line.
                switch(field.Type) {
                case "bool":
                case "int":
                case "float":
                case "text":
                    // Timestamp fields use time() instead of field.Default. These are names ending
                    // in _unixtime, or exactly posttime or updatetime. For example,
                    // created_unixtime becomes initVar('created_unixtime', DType, time(), flag).
                    if (field.Name.EndsWith("_unixtime") || field.Name=="posttime" || field.Name=="updatetime") {
                        constructor.AppendCode(string.Format("$this->initVar('{0}', {1}, time(), {2});", field.Name, field.DType, is_notnull));
                    } else {
                        // The default is always wrapped in single quotes, even for int, float and
                        // bool fields.
                        constructor.AppendCode(string.Format("$this->initVar('{0}', {1}, '{2}', {3});", field.Name, field.DType, field.Default, is_notnull));
                    }
                    break;
                case "string":
                    // String fields pass the field length as a fifth argument.
                    constructor.AppendCode(string.Format("$this->initVar('{0}', {1}, '{2}', {3}, {4});", field.Name, field.DType, field.Default, is_notnull, field.Length.ToString()));
                    break;
                }
            }
            return cot;
        }

        private ClassTemplate CreateHandlerClass(ClassTemplate objectClass)
        {
            //////////////////////////////////////
            // ハンドラクラス
            //
            ClassTemplate cht = new ClassTemplate(ucfirst(mModel.Name)+"Handler","XoopsObjectGenericHandler");
            cht.Namespace = mDirname;
            SimpleObjectModel som = new SimpleObjectModel(mModel);
            
            //
            // DBプロパティ
            //
            cht.AddProperty(new PropertyTemplate("mTable","'{dirname}_"+som.Name+"'","string"));
            cht.AddProperty(new PropertyTemplate("mPrimary", "'"+som.PrimaryKey+"'","string"));
            cht.AddProperty(new PropertyTemplate("mClass", "'"+objectClass.GetClassName()+"'", "string"));

            //
            // ハンドラクラスのコンストラクタ
            //
            ParamType[] params_ch = new ParamType[2];
            params_ch[0].type = "XoopsDatabase";
            // The ampersand in the name makes the PHP parameter take the database by reference.
            params_ch[0].name = "&$db";
            params_ch[1].type = "string";
            params_ch[1].name = "$dirname";
            MethodTemplate constructorCh = new MethodTemplate(cht, AccessLevel.PUBLIC, false, cht.GetClassName(), params_ch, "void");
            // The table name is made concrete before the parent constructor is called.
            constructorCh.AppendCode("$this->mTable = strtr($this->mTable,array('{dirname}' => $dirname));");
            constructorCh.AppendCode("parent::__construct($db);");

            return cht;
        }
    }

}
