/*
 * Writes a PHP source file, AssetManager.class.php, that defines a per-dirname manager class for
 * creating action filters, action forms and object handlers for a module. Generate builds the
 * class in memory as a ClassTemplate of properties and MethodTemplates whose bodies are PHP lines
 * appended one by one. It then renders the template with the inherited filter and saves it under
 * the path GetSavePath derives from basePath. Each private helper returns one such method. In the
 * generated PHP, getObject checks a cache, tries a create method named by convention, then falls
 * back to _fallbackCreate, which relies on the name, path and class-loading helpers below it.
 */
using ZendeNo.ExtoolsD.SourceTemplate;
using ZendeNo.ExtoolsD;

namespace cubson.Generator.Project
{
    class AssetManagerGenerator : AssetPreloadGenerator
    {
        public AssetManagerGenerator(string dirname)
            : base(dirname)
        {
        }

        /// <summary>
        /// Names class as the output directory for this generator.
        /// </summary>
        public override string GetDirectory()
        {
            return "class";
        }
        public override void Generate(string basePath, Logger logger)
        {
            FileTemplate template = new FileTemplate(mDirname, "AssetManager.class.php");
            template.IsGuard = true;

            ClassTemplate tClass = new ClassTemplate("AssetManager");
            tClass.Namespace = mDirname;
            template.AddClass(tClass);

            // mDirname is filled at runtime by the generated constructor, while mTrustDirname is
            // written as a PHP string literal of the dirname known now. Class names below are
            // built from the trust name, and module paths from the runtime one.
            tClass.AddProperty(new PropertyTemplate("mDirname", "''", "string"));
            tClass.AddProperty(new PropertyTemplate("mTrustDirname", "'"+mDirname+"'", "string"));
            // mAssetList maps a type, then a name, to an entry with a class key plus absPath or
            // path, as read by _fallbackCreate; it starts empty.
            tClass.AddProperty(new PropertyTemplate("mAssetList", 
                "array()", 
                "string[][][]"
            ));
            // _mCache holds created objects by type and then by the key getObject builds.
            tClass.AddProperty(new PropertyTemplate("_mCache",
                "array()",
                "object[][]",
                AccessLevel.PRIVATE
            ));

            // The generated constructor is protected, so outside code obtains instances through
            // getInstance.
            MethodTemplate tConstructor = new MethodTemplate(
                tClass,
                AccessLevel.PROTECTED,
                false,
                tClass.GetClassName(),
                new ParamType[]{
                    new ParamType(){
                        type = "string",
                        name = "$dirname"
                    }
                },
                "void"
            );
            tConstructor.AppendCode("$this->mDirname = $dirname;");

            // getInstance keeps a function-static array of instances keyed by dirname, so repeated
            // calls with the same dirname return the same object, created on the first call.
            MethodTemplate tInstance = new MethodTemplate(
                tClass,
                AccessLevel.STATIC,
                true,
                "getInstance",
                new ParamType[]{
                    new ParamType(){
                        type = "string",
                        name = "$dirname"
                    }
                },
                tClass.GetClassName()
            );
            tInstance.AppendCode("/**");
            tInstance.AppendCode(" *  @var    {Dirname}_AssetManager[]");
            tInstance.AppendCode("**/");
            tInstance.AppendCode("static $instance = array();");
            tInstance.AppendBreak();
            tInstance.AppendCode("if(!isset($instance[$dirname]))");
            tInstance.AppendCode("{");
            tInstance.AppendCode("    $instance[$dirname] = new self($dirname);");
            tInstance.AppendCode("}");
            tInstance.AppendBreak();
            tInstance.AppendCode("return $instance[$dirname];");


            tClass.AddMethod(getObject());

            MethodTemplate tRoleName = new MethodTemplate(
                tClass,
                AccessLevel.PROTECTED,
                false,
                "getRoleName",
                new ParamType[]{
                    new ParamType(){
                        type = "string",
                        name = "$role"
                    }
                },
                "string"
            );
            // Example: with mDirname 'news' and role 'admin', the generated method returns
            // 'Module.news.admin'.
            tRoleName.AppendCode("return 'Module.' . $this->mDirname . '.' . $role;");


            tClass.AddMethod(fallbackCreate());
            tClass.AddMethod(getFilterName());
            tClass.AddMethod(getActionFormName());
            tClass.AddMethod(getHandlerName());
            tClass.AddMethod(loadClassFile());
            tClass.AddMethod(getPublicPath());
            tClass.AddMethod(getTrustPath());


            // Rendering runs only after every property and method has been added; SaveTo then
            // writes the result to the path derived from basePath.
            template.Render(new TemplateRenderFilter(filter));
            template.SaveTo(GetSavePath(basePath), logger);
        }

        private MethodTemplate getObject()
        {
            MethodTemplate tMethod = new MethodTemplate(
                AccessLevel.PUBLIC,
                true,
                "getObject",
                new ParamType[]{
                    new ParamType(){
                        type = "string",
                        name = "$type"
                    },
                    new ParamType(){
                        type = "string",
                        name = "$name"
                    },
                    new ParamType(){
                        type = "bool",
                        name = "$isAdmin",
                        defaultValue = "false"
                    },
                    new ParamType(){
                        type = "string",
                        name = "$mode",
                        defaultValue = "null"
                    }
                },
                "&object<XCube_ActionFilter,XCube_ActionForm,XoopsObjectGenericHandler>"
            );
            // Example: name 'item', isAdmin true and mode 'edit' give the key 'item/admin/edit';
            // isAdmin false with no mode gives 'item/'. The cache is split first by type, so a
            // filter and a form with the same name do not collide.
            tMethod.AppendCode("$key = $name . ($isAdmin ? '/admin/' : '/') . $mode;");
            tMethod.AppendCode("if(isset($this->_mCache[$type][$key]))");
            tMethod.AppendCode("{");
            tMethod.AppendCode("    return $this->_mCache[$type][$key];");
            tMethod.AppendCode("}");
            tMethod.AppendBreak();
            tMethod.AppendCode("$instance = null;");
            tMethod.AppendCode("");
            // Example: type 'form', name 'item' and mode 'edit' look for createItemEditForm. A
            // subclass of the generated class can define such a method, and a null result from it
            // still falls through to _fallbackCreate.
            tMethod.AppendCode("$methodName = 'create' . ucfirst($name) . ucfirst($mode) . ucfirst($type);");
            tMethod.AppendCode("if(method_exists($this,$methodName))");
            tMethod.AppendCode("{");
            tMethod.AppendCode("    $instance =& $this->$methodName();");
            tMethod.AppendCode("}");
            tMethod.AppendBreak();
            tMethod.AppendCode("if($instance === null)");
            tMethod.AppendCode("{");
            tMethod.AppendCode("    $instance =& $this->_fallbackCreate($type,$name,$isAdmin,$mode);");
            tMethod.AppendCode("}");
            tMethod.AppendBreak();
            // A null result is stored too, but isset treats null as unset, so the next call with
            // the same key tries creation again instead of returning the cached null.
            tMethod.AppendCode("$this->_mCache[$type][$key] =& $instance;");
            tMethod.AppendBreak();
            tMethod.AppendCode("return $instance;");
            return tMethod;
        }

        /// <summary>
        /// The generated method resolves a class from mAssetList first: absPath, then path under
        /// the public module directory, then under the trust path. Only when all fail does it build
        /// a name by convention; an unknown type, or a class found in neither path, returns null.
        /// </summary>
        private MethodTemplate fallbackCreate()
        {
            MethodTemplate tMethod = new MethodTemplate(
                AccessLevel.PRIVATE,
                true,
                "_fallbackCreate",
                new ParamType[]{
                    new ParamType(){
                        type = "string",
                        name = "$type"
                    },
                    new ParamType(){
                        type = "string",
                        name = "$name"
                    },
                    new ParamType(){
                        type = "bool",
                        name = "$isAdmin",
                        defaultValue = "false"
                    },
                    new ParamType(){
                        type = "string",
                        name = "$mode",
                        defaultValue = "null"
                    }
                },
                "&object<XCube_ActionFilter,XCube_ActionForm,XoopsObjectGenericHandler>"
            );
            tMethod.AppendCode("$className = null;");
            tMethod.AppendCode("$instance = null;");
            tMethod.AppendBreak();
            tMethod.AppendCode("if(isset($this->mAssetList[$type][$name]['class']))");
            tMethod.AppendCode("{");
            tMethod.AppendCode("    $asset = $this->mAssetList[$type][$name];");
            // absPath is used as given. path is relative and is tried under the public module
            // directory first and the trust path second, in both cases without the admin
            // subdirectory.
            tMethod.AppendCode("    if(isset($asset['absPath']) && $this->_loadClassFile($asset['absPath'],$asset['class']))");
            tMethod.AppendCode("    {");
            tMethod.AppendCode("        $className = $asset['class'];");
            tMethod.AppendCode("    }");
            tMethod.AppendBreak();
            tMethod.AppendCode("    if($className == null && isset($asset['path']))");
            tMethod.AppendCode("    {");
            tMethod.AppendCode("        if($this->_loadClassFile($this->_getPublicPath() . $asset['path'],$asset['class']))");
            tMethod.AppendCode("        {");
            tMethod.AppendCode("            $className = $asset['class'];");
            tMethod.AppendCode("        }");
            tMethod.AppendBreak();
            tMethod.AppendCode("        if($className == null && $this->_loadClassFile($this->_getTrustPath() . $asset['path'],$asset['class']))");
            tMethod.AppendCode("        {");
            tMethod.AppendCode("            $className = $asset['class'];");
            tMethod.AppendCode("        }");
            tMethod.AppendCode("    }");
            tMethod.AppendCode("}");
            tMethod.AppendBreak();
            tMethod.AppendCode("if($className == null)");
            tMethod.AppendCode("{");
            tMethod.AppendCode("    switch($type)");
            tMethod.AppendCode("    {");
            tMethod.AppendCode("        case 'filter':");
            tMethod.AppendCode("            $className = $this->_getFilterName($name,$isAdmin);");
            tMethod.AppendCode("            break;");
            tMethod.AppendCode("        case 'form':");
            tMethod.AppendCode("            $className = $this->_getActionFormName($name,$isAdmin,$mode);");
            tMethod.AppendCode("            break;");
            tMethod.AppendCode("        case 'handler':");
            tMethod.AppendCode("            $className = $this->_getHandlerName($name);");
            tMethod.AppendCode("            break;");
            tMethod.AppendCode("        default:");
            tMethod.AppendCode("            return $instance;");
            tMethod.AppendCode("    }");
            tMethod.AppendCode("    if($className == null)");
            tMethod.AppendCode("    {");
            tMethod.AppendCode("        return $instance;");
            tMethod.AppendCode("    }");
            tMethod.AppendCode("}");
            tMethod.AppendBreak();
            // Handlers are constructed with the database from the XCube root controller and the
            // runtime dirname; filters and forms get no constructor arguments.
            tMethod.AppendCode("if($type == 'handler')");
            tMethod.AppendCode("{");
            tMethod.AppendCode("    $root =& XCube_Root::getSingleton();");
            tMethod.AppendCode("    $instance = new $className($root->mController->getDB(),$this->mDirname);");
            tMethod.AppendCode("}");
            tMethod.AppendCode("else");
            tMethod.AppendCode("{");
            tMethod.AppendCode("    $instance = new $className();");
            tMethod.AppendCode("}");
            tMethod.AppendCode("return $instance;");
            return tMethod;
        }

        /// <summary>
        /// Example: name 'item', isAdmin true and trust dirname 'foo' give
        /// forms/ItemFilterForm.class.php under the admin directory and class
        /// Foo_Admin_ItemFilterForm. The trust path is tried only if the public path fails, through
        /// the short-circuiting ||, and null comes back when neither loads the class.
        /// </summary>
        private MethodTemplate getFilterName()
        {
            MethodTemplate tMethod = new MethodTemplate(
                AccessLevel.PRIVATE,
                false,
                "_getFilterName",
                new ParamType[]{
                    new ParamType(){
                        type = "string",
                        name = "$name"
                    },
                    new ParamType(){
                        type = "bool",
                        name = "$isAdmin",
                        defaultValue = "false"
                    }
                },
                "string"
            );
            tMethod.AppendCode("$name = ucfirst($name) . 'FilterForm';");
            tMethod.AppendCode("$path = 'forms/' . $name . '.class.php';");
            tMethod.AppendCode("$className = ucfirst($this->mTrustDirname) . ($isAdmin ? '_Admin_' : '_') . $name;");
            tMethod.AppendCode("return (");
            tMethod.AppendCode("    $this->_loadClassFile($this->_getPublicPath($isAdmin) . $path,$className) ||");
            tMethod.AppendCode("    $this->_loadClassFile($this->_getTrustPath($isAdmin) . $path,$className)");
            tMethod.AppendCode(") ? $className : null;");
            return tMethod;
        }
        /// <summary>
        /// Same lookup as _getFilterName, with the mode folded into the name: name 'item' with mode
        /// 'edit' gives ItemEditForm, and a null mode adds nothing, giving ItemForm.
        /// </summary>
        private MethodTemplate getActionFormName()
        {
            MethodTemplate tMethod = new MethodTemplate(
                AccessLevel.PRIVATE,
                false,
                "_getActionFormName",
                new ParamType[]{
                    new ParamType(){
                        type = "string",
                        name = "$name"
                    },
                    new ParamType(){
                        type = "bool",
                        name = "$isAdmin",
                        defaultValue = "false"
                    },
                    new ParamType(){
                        type = "string",
                        name = "$mode",
                        defaultValue = "null"
                    }
                },
                "string"
            );
            tMethod.AppendCode("$name = ucfirst($name) . ucfirst($mode) . 'Form';");
            tMethod.AppendCode("$path = 'forms/' . $name . '.class.php';");
            tMethod.AppendCode("$className = ucfirst($this->mTrustDirname) . ($isAdmin ? '_Admin_' : '_') . $name;");
            tMethod.AppendCode("return (");
            tMethod.AppendCode("    $this->_loadClassFile($this->_getPublicPath($isAdmin) . $path,$className) ||");
            tMethod.AppendCode("    $this->_loadClassFile($this->_getTrustPath($isAdmin) . $path,$className)");
            tMethod.AppendCode(") ? $className : null;");
            return tMethod;
        }
        /// <summary>
        /// Handlers are never looked up under admin: name 'item' with trust dirname 'foo' gives
        /// class/handler/Item.class.php and class Foo_ItemHandler.
        /// </summary>
        private MethodTemplate getHandlerName()
        {
            MethodTemplate tMethod = new MethodTemplate(
                AccessLevel.PRIVATE,
                false,
                "_getHandlerName",
                new ParamType[]{
                    new ParamType(){
                        type = "string",
                        name = "$name"
                    }
                },
                "string"
            );
            tMethod.AppendCode("$path = 'class/handler/' . ucfirst($name) . '.class.php';");
            tMethod.AppendCode("$className = ucfirst($this->mTrustDirname) . '_' . ucfirst($name) . 'Handler';");
            tMethod.AppendCode("return (");
            tMethod.AppendCode("    $this->_loadClassFile($this->_getPublicPath() . $path,$className) ||");
            tMethod.AppendCode("    $this->_loadClassFile($this->_getTrustPath() . $path,$className)");
            tMethod.AppendCode(") ? $className : null;");
            return tMethod;
        }
        /// <summary>
        /// The generated helper includes the file only if it exists, and returns true only when the
        /// named class is defined afterwards, so an existing file that declares a different class
        /// yields false. Because of require_once, a file that is already loaded is not run again.
        /// </summary>
        private MethodTemplate loadClassFile()
        {
            MethodTemplate tMethod = new MethodTemplate(
                AccessLevel.PRIVATE,
                false,
                "_loadClassFile",
                new ParamType[]{
                    new ParamType(){
                        type = "string",
                        name = "$path"
                    },
                    new ParamType(){
                        type = "string",
                        name = "$class"
                    }
                },
                "bool"
            );
            tMethod.AppendCode("if(!file_exists($path))");
            tMethod.AppendCode("{");
            tMethod.AppendCode("    return false;");
            tMethod.AppendCode("}");
            tMethod.AppendCode("require_once $path;");
            tMethod.AppendBreak();
            tMethod.AppendCode("return class_exists($class);");
            return tMethod;
        }
        /// <summary>
        /// Example: mDirname 'news' gives XOOPS_MODULE_PATH . '/news/', or '/news/admin/' for
        /// admin. The trailing slash lets callers append a relative path directly.
        /// </summary>
        private MethodTemplate getPublicPath()
        {
            MethodTemplate tMethod = new MethodTemplate(
                AccessLevel.PRIVATE,
                false,
                "_getPublicPath",
                new ParamType[]{
                    new ParamType(){
                        type = "bool",
                        name = "$isAdmin",
                        defaultValue = "false"
                    }
                },
                "string"
            );
            tMethod.AppendCode("return XOOPS_MODULE_PATH . '/' . $this->mDirname . ($isAdmin ? '/admin/' : '/');");
            return tMethod;
        }
        /// <summary>
        /// Mirrors _getPublicPath, but starts from a PHP constant named from the braced DIRNAME
        /// token and ends with the same trailing slash.
        /// </summary>
        private MethodTemplate getTrustPath()
        {
            MethodTemplate tMethod = new MethodTemplate(
                AccessLevel.PRIVATE,
                false,
                "_getTrustPath",
                new ParamType[]{
                    new ParamType(){
                        type = "bool",
                        name = "$isAdmin",
                        defaultValue = "false"
                    }
                },
                "string"
            );
            tMethod.AppendCode("return {DIRNAME}_TRUST_PATH . ($isAdmin ? '/admin/' : '/');");
            return tMethod;
        }
    }
}
