/*
 * Builds the PHP source of an XCube action form class from a cubson-dynaactionform XML document
 * and saves it under forms or admin/forms. Generate first walks the XML. ParseRoot and
 * ParseFormBean fill in the class name, the base type, the FormProperty list and the FieldProperty
 * list, and only then are the file name and class template built from those values.
 * generatePrepare renders every property into prepare(). As a side effect it fixes each
 * FormProperty's type and sets the file flag, so it has to run before the file fields, load() and
 * update() are generated, since they read those types.
 */
using System;
using System.Xml;
using System.Collections.Generic;

using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.SourceTemplate;
using ZendeNo.ExtoolsD.Generator;

namespace cubson.Generator.ActionForm
{
    /// <summary>
    /// One instance produces one file. The parsed lists are only appended to and never cleared, so
    /// calling Generate twice on the same instance parses the XML again and duplicates every
    /// property.
    /// </summary>
    public class ActionFormGenerator : IProjectGenerator
    {
        /// <summary>
        /// Class name and base class written into the output. These defaults remain only when the
        /// XML has no form-bean, and when there are several form-beans the last one wins.
        /// </summary>
        String mName;
        String mType;
        XmlDocument mXML;
        List<FormProperty> FormProperties;
        List<FieldProperty> FieldProperties;
        /// <summary>
        /// Set by generatePrepare when it sees a File or ImageFile property, and read afterwards in
        /// Generate to decide whether to add the file-handling fields.
        /// </summary>
        Boolean mFileExistFlag;
        String mDirname;
        Boolean mIsAdmin;
        Boolean doGenerateUpdate;
        Boolean doGenerateLoad;

        /// <summary>
        /// One-element parameter lists shared by the generated methods: prepare and getTokenName
        /// take void, and load and update take a reference to a XoopsSimpleObject.
        /// </summary>
        ParamType[] paramVoid = new ParamType[1];
        ParamType[] paramObj = new ParamType[1];

        public ActionFormGenerator(String dirname, XmlDocument xml, Boolean isAdmin, Boolean isUpdate, Boolean isLoad)
        {
            mDirname = dirname;
            mXML = xml;
            mIsAdmin = isAdmin;
            doGenerateUpdate = isUpdate;
            doGenerateLoad = isLoad;
            FormProperties = new List<FormProperty>();
            FieldProperties = new List<FieldProperty>();
            mName = "Form";
            mType = "XCube_ActionForm";

            paramVoid[0].type = "void";
            paramObj[0].type = "XoopsSimpleObject";
            paramObj[0].name = "&$obj";
        }

// implemetation of interface
        public String GetDirectory ()
        {
            if ( mIsAdmin == false )
                return "forms";
            else
                return "admin/forms";
        }

        /// <summary>
        /// The Admin_ prefix is dropped only for admin forms, so "Admin_EditForm" becomes
        /// "EditForm.class.php" in admin, while outside admin it keeps its full name. This reads
        /// mName, so it gives the right name only after the XML has been parsed.
        /// </summary>
        private String getFileName ()
        {
            if ( mName.StartsWith ( "Admin_" ) && mIsAdmin == true )
                return mName.Substring ( 6 ) + ".class.php";
            else
                return mName + ".class.php";
        }

        public void Generate ( String basePath, Logger logger )
        {
// XMLのパース
            foreach ( XmlNode node in mXML.ChildNodes ) {
                // Only top-level nodes named cubson-dynaactionform are parsed. If there are none,
                // the defaults Form and XCube_ActionForm are used and prepare gets no properties.
                if ( node.Name == "cubson-dynaactionform" )
                    ParseRoot ( node );
            }

// Fileテンプレート生成
            FileTemplate ft = new FileTemplate ( mDirname, getFileName() );
            // The output file requires the XCube action form base and the Legacy validator ahead
            // of the class body.
            ft.IsGuard = true;
            ft.AddRequireFile ( "XOOPS_ROOT_PATH", "/core/XCube_ActionForm.class.php" );
            ft.AddRequireFile ( "XOOPS_MODULE_PATH", "/legacy/class/Legacy_Validator.class.php" );

            ClassTemplate ct = new ClassTemplate ( mName, mType );
            ct.Namespace = mDirname;
            ft.AddClass ( ct );

            // The token name joins the dirname and the form name, so dirname news and form
            // EditForm give module.news.EditForm.TOKEN.
            MethodTemplate mt = new MethodTemplate ( ct, AccessLevel.PUBLIC, false, "getTokenName", paramVoid, "string" );
            mt.AppendCode ( "return \"module." + mDirname + "." + mName + ".TOKEN\";" );
            // prepare is generated before the flag test below because generatePrepare is what sets
            // mFileExistFlag and what reads each property's type from its XML node.
            ct.AddMethod ( generatePrepare () );

            // These fields are declared only when some form property has the File or ImageFile
            // type, and the generated load and update code stores values into them.
            if ( mFileExistFlag == true ) {
                ct.AddProperty ( "mOldFileName", "null" );
                ct.AddProperty ( "_mIsNew", "null" );
                ct.AddProperty ( "mFormFile", "null" );
            }

            // load and update are optional. Both depend on FormProperty.Type, which stays null
            // until generatePrepare has called each property's Generate.
            if ( doGenerateLoad == true ) {
                ct.AddMethod ( generateLoad() );
            }
            if ( doGenerateUpdate == true ) {
                ct.AddMethod ( generateUpdate () );
            }

            // Saved under the base path plus forms or admin/forms, depending on mIsAdmin.
            ft.SaveTo ( basePath + "/" + GetDirectory (), logger );
        }

        private MethodTemplate generatePrepare ()
        {
            MethodTemplate mt = new MethodTemplate ( AccessLevel.PUBLIC, false, "prepare", paramVoid, "void" );
            mt.AppendCode ( "//" );
            mt.AppendCode ( "// Set form properties" );
            mt.AppendCode ( "//" );

            // Each property's Generate has to run before its Type is read, because Type comes from
            // the type attribute that Generate stores.
            foreach ( FormProperty prop in FormProperties ) {
                foreach ( String code in prop.Generate () ) {
                    mt.AppendCode ( code );
                }
                if ( prop.Type == "File" || prop.Type == "ImageFile" ) {
                    mFileExistFlag = true;
                }
            }
            mt.AppendBreak ();
            mt.AppendCode ( "//" );
            mt.AppendCode ( "// Set field properties" );
            mt.AppendCode ( "//" );

            // Blank lines go between field blocks but not after the last one.
            for ( int i=0; i<FieldProperties.Count; i++ ) {
                foreach ( String code in FieldProperties[i].Generate () ) {
                    mt.AppendCode ( code );
                }
                if ( (i+1) != FieldProperties.Count )
                    mt.AppendBreak ();
            }
            return mt;
        }

// Parse XML
        private void ParseRoot ( XmlNode parentNode )
        {
            // A form-bean supplies the class and its properties. Each field element under
            // form-validation becomes one FieldProperty, whose attributes are read only when it is
            // generated. Any other node is ignored.
            foreach ( XmlNode node in parentNode.ChildNodes ) {
                if ( node.Name == "form-bean"  ) {
                    ParseFormBean ( node );
                }
                else if ( node.Name == "form-validation" ) {
                    foreach ( XmlNode child in node.ChildNodes ) {
                        if ( child.Name == "field" )
                            FieldProperties.Add(new FieldProperty(child));
                    }
                }
            }
        }
        private void ParseFormBean ( XmlNode parentNode )
        {
            if ( parentNode.Name != "form-bean" )
                return;

            // The name and type attributes are required: the attribute indexer returns null when
            // one is missing, and reading Value then throws.
            mName = parentNode.Attributes["name"].Value;
            mType = parentNode.Attributes["type"].Value;

            foreach ( XmlNode node in parentNode.ChildNodes ) {
                if ( node.Name == "form-property" )
                    FormProperties.Add(new FormProperty(node));
            }
        }

        private MethodTemplate generateLoad ()
        {
            // The generated load copies every typed non-file property from the object into the
            // form. For example, a property title gives $this->set('title', $obj->get('title'));.
            MethodTemplate mt = new MethodTemplate ( AccessLevel.PUBLIC, false, "load", paramObj, "void" );
            FormProperty fileProp = null;
            foreach ( FormProperty prop in FormProperties ) {
                // If several properties are file types, only the last one drives the old-file
                // handling, and none of them is copied by set/get. A property without a type was
                // not declared by prepare, so it is skipped.
                if ( prop.Type == null )
                    continue;
                if ( prop.Type.Contains ( "File" ) ) {
                    fileProp = prop;
                }
                else {
                    mt.AppendCode ( "$this->set('" + prop.Name + "', $obj->get('" + prop.Name + "'));" );
                }
            }
            // When there is a file property, load also records whether the object is new and what
            // file name it stores, filling the _mIsNew and mOldFileName fields declared in
            // Generate.
            if ( fileProp != null ) {
                mt.AppendCode ( "" );
                mt.AppendCode ( "$this->_mIsNew = $obj->isNew();" );
                mt.AppendCode ( "$this->mOldFileName = $obj->get('" + fileProp.Name + "');" );
            }

            return mt;
        }

        private MethodTemplate generateUpdate ()
        {
            // update copies form values back into the object, the reverse direction of load.
            MethodTemplate mt = new MethodTemplate ( AccessLevel.PUBLIC, false, "update", paramObj, "void" );
            FormProperty fileProp = null;
            foreach ( FormProperty prop in FormProperties ) {
                if ( prop.Type == null )
                    continue;
                if ( prop.Type.Contains ( "File" ) ) {
                    fileProp = prop;
                }
                else if ( prop.Name == "update_unixtime" || prop.Name == "updatetime" ) {
                    mt.AppendCode ( "$obj->set('" + prop.Name + "', time());" );
                }
                else if ( prop.Name == "create_unixtime" || prop.Name == "posttime" ) {
                    continue;
                }
                else {
                    mt.AppendCode ( "$obj->set('" + prop.Name + "', $this->get('" + prop.Name + "'));" );
                }
            }
            // A file property is copied through the uploaded file object. When a file was sent,
            // its body name gets a random part and its file name is stored on the object;
            // otherwise the object's value is left as it was.
            if ( fileProp != null ) {
                mt.AppendCode ( "" );
                mt.AppendCode ( "$this->mFormFile = $this->get('" + fileProp.Name + "');" );
                mt.AppendCode ( "if ($this->mFormFile != null) {" );
                mt.AppendCode ( "\t$this->mFormFile->setRandomToBodyName('prefix');\t// Fix your prefix" );
                mt.AppendCode ( "\t$obj->set('" + fileProp.Name + "', $this->mFormFile->getFileName());" );
                mt.AppendCode ( "}" );
            }

            return mt;
        }
    }

    /// <summary>
    /// Wraps one form-property element. Name and the type are read from the node only in Generate,
    /// so both are null before that.
    /// </summary>
    class FormProperty
    {
        XmlNode mNode;
        public String Name;
        String mType;
        public String Type
        {
            get { return getType (); }
        }

// Construct outside
        public FormProperty ( XmlNode node )
        {
            mNode = node;
        }

        /// <summary>
        /// A type of "string[]" becomes "stringArray", so the [] branch does not capitalise; any
        /// other type is only capitalised. Without a type (or before Generate) this is null.
        /// </summary>
        public String getType ()
        {
            if ( mType == null )
                return null;
            if ( mType.EndsWith ( "[]" ) )
                return mType.Substring ( 0, mType.Length- ( "[]" ).Length ) + "Array";
            return XoopsUtils.Ucfirst ( mType );
        }

        /// <summary>
        /// A line is emitted only when both the name and type attributes exist; otherwise nothing
        /// is emitted and Type stays null, so load and update skip the property. Example: name
        /// title and type string give $this-&gt;mFormProperties['title'] = new
        /// XCube_StringProperty('title');.
        /// </summary>
        public String[] Generate ()
        {
            Name = (mNode.Attributes["name"]!=null) ? mNode.Attributes["name"].Value : null;
            mType = (mNode.Attributes["type"]!=null) ? mNode.Attributes["type"].Value : null;

            if ( Name != null && mType != null ) {
                String[] ret = new String[1];
                ret[0] = "$this->mFormProperties['" + Name + "'] = new XCube_" + Type + "Property('" + Name + "');";
                return ret;
            }
            return new String[0];
        }
    }

    /// <summary>
    /// Wraps one field element of form-validation and renders its validator settings into
    /// prepare(): the property, its depends rules, up to four arguments, its messages and its vars.
    /// </summary>
    class FieldProperty
    {
        XmlNode mNode;
        /* Validation data */
        public String Property;
        public List<String> Depends;
        public Boolean hasError;
        /// <summary>
        /// Slots for arg0 to arg3. argMax is one past the highest filled slot, so arg0 and arg2
        /// give argMax 3, with slot 1 left null.
        /// </summary>
        public FieldArgument[] Args;
        public int argMax;
        public List<Message> Messages;
        public List<Var> Vars;

        Boolean hasParsed;
        Boolean hasFinishedParsing;

// Constructor is called staically outside
        public FieldProperty ( XmlNode node )
        {
            mNode = node;
            Args = new FieldArgument[4];
            Args[0] = null;
            Args[1] = null;
            Args[2] = null;
            Args[3] = null;
            Messages = new List<Message> ();
            Vars = new List<Var> ();

            Depends = new List<String>();
        }
// separeted from constructor
        private void parse()
        {
            // Runs once per instance, so repeated Generate calls reuse the first result.
            if ( hasParsed == true )
                return;
            hasParsed = true;
// Validation settings
            String tmpDepend = null;
            // The property and depends attributes are required. If either is missing, the
            // exception is swallowed and parsing stops before any child is read, which leaves
            // Depends, Args, Messages and Vars empty.
            try {
                if ( mNode.Name != "field" )
                    return;
                Property = mNode.Attributes["property"].Value;
                tmpDepend = mNode.Attributes["depends"].Value;
            } catch {
                return;
            }
            // Depends are split on commas without trimming. "required,maxlength" gives two rules,
            // "required, maxlength" keeps the space before maxlength, and an empty attribute gives
            // none.
            if ( tmpDepend.Contains ( "," ) ) {
                foreach ( String depend in tmpDepend.Split ( ',' ) ) {
                    Depends.Add ( depend );
                }
            }
            else if ( tmpDepend != "" ) {
                Depends.Add ( tmpDepend );
            }

            foreach ( XmlNode node in mNode.ChildNodes ) {
                // Only arg0 to arg3 are used. An element such as arg4, or one whose key parseKey
                // rejects, is ignored.
                if ( node.Name.StartsWith ( "arg" ) ) {
                    for ( int i=0; i<4; i++ ) {
                        if ( node.Name == "arg"+i ) {
                            string key = FieldArgument.parseKey ( node.Attributes );
                            if ( key != null ) {
                                Args[i] = new FieldArgument ( key );
                                Args[i].parse ( node.Attributes );
                                argMax = (argMax<=i) ? i+1 : argMax;
                            }
                        }
                    }
                }
                else if ( node.Name == "msg" ) {
                    Message m = Message.parseMessage ( node );
                    if ( m != null )
                        Messages.Add ( m );
                }
                else if ( node.Name == "var" ) {
                    Var v = Var.parseVar ( node );
                    if ( v != null )
                        Vars.Add ( v );
                }
            }
            hasFinishedParsing = true;
        }

        public String[] Generate ()
        {
            List<String> ret = new List<String>();

            // If parse stopped early, Property is null, and the lines below are still emitted with
            // an empty key because C# concatenates null as an empty string.
            parse ();
            ret.Add ( "$this->mFieldProperties['" + Property + "'] = new XCube_FieldProperty($this);" );

            // The depends rules become a PHP array literal, so required and maxlength give
            // array('required','maxlength').
            String depends = "";
            for ( int i=0; i<Depends.Count; i++ ) {
                depends += "'" + Depends[i] + "'";
                if ( (i+1) < Depends.Count )
                    depends += ",";
            }
            ret.Add ( "$this->mFieldProperties['" + Property + "']->setDependsByArray(array(" + depends + "));" );

            // Arguments are joined with ", " into a single list shared by every message. A null
            // slot is skipped, and no separator follows the slot at argMax-1.
            String args = "";
            for ( int i=0; i<argMax; i++ ) {
                if ( Args[i] != null ) {
                    // A var argument whose key has no matching var adds an empty string, so the
                    // later arguments keep their places. The last var with a matching name wins.
                    if ( Args[i].isVar () ) {
                        String key = Args[i].fetchVarKey ();
                        String value = null;
                        foreach ( Var v in Vars ) {
                            if ( v.Name == key )
                                value = v.Value;
                        }
                        if ( value != null ) {
                            args += "'" + value + "'";
                        }
                        else {
                            args += "''";
                        }
                    }
                    else {
                        args += Args[i].renderKey ();
                    }
                    if ( (i+1) < argMax )
                        args += ", ";
                }
            }
            // Messages get the key and the argument list only when some arg element was parsed;
            // otherwise only the message name is passed.
            foreach ( Message msg in Messages ) {
                if ( argMax > 0 )
                    ret.Add ( "$this->mFieldProperties['" + Property + "']->addMessage('" + msg.Name + "', " + msg.renderKey () + ", " + args + ");" );
                else
                    ret.Add ( "$this->mFieldProperties['" + Property + "']->addMessage('" + msg.Name + "');" );
            }
            // Each var is also registered on the field, so name maxlength with value 100 gives
            // addVar('maxlength', '100').
            foreach ( Var v in Vars ) {
                ret.Add ( "$this->mFieldProperties['" + Property + "']->addVar('" + v.Name + "', '" + v.Value + "');" );
            }

            return ret.ToArray ();
        }
    }
}
