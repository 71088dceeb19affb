/*
 * Writes the PHP source of an abstract AbstractFilterForm class to
 * "class/AbstractFilterForm.class.php" under the given base path. Generate builds a FileTemplate
 * holding one ClassTemplate, adds properties and method templates that carry lines of PHP, then
 * renders and saves the file. The generated class keeps a page navigator and an object handler set
 * by prepare. It reads a signed sort index from the request and hands out a Criteria with the
 * navigator's paging applied.
 */
using System;
using ZendeNo.ExtoolsD.Database;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.SourceTemplate;
using ZendeNo.ExtoolsD.Generator;

namespace cubson.Generator.Project
{
    public class AbstractFilterFormGenerator : IProjectGenerator
    {
        private string mDirname;

        public AbstractFilterFormGenerator(string dirname)
        {
            mDirname = dirname;
        }

        public string GetDirectory()
        {
			return "class";
        }

		public void Generate(string basePath, Logger logger)
		{
			// Shared parameter list marking a method that takes no arguments.
			ParamType[] voidParam = new ParamType[1];
			voidParam[0].type = "void";

			FileTemplate file = new FileTemplate(mDirname, "AbstractFilterForm.class.php");
			file.IsGuard = true;
			ClassTemplate cls = new ClassTemplate(true, "AbstractFilterForm");

			cls.Namespace = mDirname;
			file.AddClass(cls);

			cls.AddProperty(new PropertyTemplate("mSort", "0", "Enum"));
			cls.AddProperty(new PropertyTemplate("mSortKeys", "array()", "string[]"));
			cls.AddProperty(new PropertyTemplate("mNavi", "null", "XCube_PageNavigator"));
			cls.AddProperty(new PropertyTemplate("_mHandler", "null", "XoopsObjectGenericHandler", AccessLevel.PROTECTED));
			cls.AddProperty(new PropertyTemplate("_mCriteria", "null", "Criteria", AccessLevel.PROTECTED));

			// These two are added as declarations with no body lines. The methods below take the
			// class in their constructor and receive their body lines by AppendCode.
			cls.AddMethod(new MethodTemplate(AccessLevel.PROTECTED, false, "_getId", voidParam, "int"));
			cls.AddMethod(new MethodTemplate(AccessLevel.PROTECTED, true, "_getHandler", voidParam, "XoopsObjectGenericHandler"));
			
			//コンストラクタ
			MethodTemplate construct = new MethodTemplate(cls, AccessLevel.PUBLIC, false, cls.GetClassName(), voidParam, "void");
			construct.AppendCode("$this->_mCriteria = new CriteriaCompo();");

			//prepare
			ParamType[] navHndParam = new ParamType[2];
			navHndParam[0].type = "XCube_PageNavigator";
			navHndParam[0].name = "&$navi";
			navHndParam[1].type = "XoopsObjectGenericHandler";
			navHndParam[1].name = "&$handler";

			// In the generated class, prepare must run before fetch, getTotalItems or getCriteria,
			// since those use mNavi and _mHandler, which start as null and are set only here.
			MethodTemplate prepare = new MethodTemplate(cls, AccessLevel.PUBLIC, false, "prepare", navHndParam, "void");
			prepare.AppendCode("$this->mNavi =& $navi;");
			prepare.AppendCode("$this->_mHandler =& $handler;");
			prepare.AppendBreak();
			// Registers getTotalItems as a callback on the navigator's mGetTotalItems, so the
			// total comes from the handler's getCount on the current criteria.
			prepare.AppendCode("$this->mNavi->mGetTotalItems->add(array(&$this, 'getTotalItems'));");

			//getTotalItems
			ParamType[] totalParam = new ParamType[1];
			totalParam[0].type = "int";
			totalParam[0].name = "&$total";

			MethodTemplate getTotal = new MethodTemplate(cls, AccessLevel.PUBLIC, false, "getTotalItems", totalParam, "void");
			getTotal.AppendCode("$total = $this->_mHandler->getCount($this->getCriteria());");

			//fetchSort
			MethodTemplate fetchSort = new MethodTemplate(cls, AccessLevel.PROTECTED, false, "fetchSort", voidParam, "void");
			fetchSort.AppendCode("$root =& XCube_Root::getSingleton();");
			// mSort is a signed index into mSortKeys: its absolute value picks the key and its
			// sign the direction. For example, "sort=-2" gives getSort() = mSortKeys[2] and
			// getOrder() = 'desc'. "sort=3" with no mSortKeys[3] falls back to
			// getDefaultSortKey(). The request name carries the navigator's mPrefix.
			fetchSort.AppendCode("$this->mSort = intval($root->mContext->mRequest->getRequest($this->mNavi->mPrefix . 'sort'));");
			fetchSort.AppendBreak();
			fetchSort.AppendCode("if(!isset($this->mSortKeys[abs($this->mSort)]))");
			fetchSort.AppendCode("{");
			fetchSort.AppendCode("    $this->mSort = $this->getDefaultSortKey();");
			fetchSort.AppendCode("}");
			fetchSort.AppendBreak();
			// Writes the chosen index back into the navigator's mSort under the same prefixed
			// name.
			fetchSort.AppendCode("$this->mNavi->mSort[$this->mNavi->mPrefix . 'sort'] = $this->mSort;");

			//fetch
			MethodTemplate fetch = new MethodTemplate(cls, AccessLevel.PUBLIC, false, "fetch", voidParam, "void");
			// The navigator is fetched before the sort.
			fetch.AppendCode("$this->mNavi->fetch();");
			fetch.AppendCode("$this->fetchSort();");

			//getSort
			MethodTemplate sort = new MethodTemplate(cls, AccessLevel.PUBLIC, false, "getSort", voidParam, "Enum");
			sort.AppendCode("$sortkey = abs($this->mSort);");
			sort.AppendCode("return $this->mSortKeys[$sortkey];");

			//getOrder
			MethodTemplate order = new MethodTemplate(cls, AccessLevel.PUBLIC, false, "getOrder", voidParam, "Enum");
			order.AppendCode("return ($this->mSort < 0) ? 'desc' : 'asc';");

			//getCriteria
			ParamType[] criteriaParam = new ParamType[2];
			criteriaParam[0].type = "int";
			criteriaParam[0].name = "$start";
			criteriaParam[0].defaultValue = "null";
			criteriaParam[1].type = "int";
			criteriaParam[1].name = "$limit";
			criteriaParam[1].defaultValue = "null";

			MethodTemplate criteria = new MethodTemplate(cls, AccessLevel.PUBLIC, true, "getCriteria", criteriaParam, "Criteria");
			// A null $start or $limit takes the navigator's current start or per-page value; any
			// other value passes through intval. For example, getCriteria() with start 20 and 10
			// per page sets start 20 and limit 10, while getCriteria(0, 0) sets both to 0.
			criteria.AppendCode("$t_start = ($start === null) ? $this->mNavi->getStart() : intval($start);");
			criteria.AppendCode("$t_limit = ($limit === null) ? $this->mNavi->getPerpage() : intval($limit);");
			criteria.AppendBreak();
			criteria.AppendCode("$criteria = $this->_mCriteria;");
			criteria.AppendBreak();
			criteria.AppendCode("$criteria->setStart($t_start);");
			criteria.AppendCode("$criteria->setLimit($t_limit);");
			criteria.AppendCode("return $criteria;");

			// Rendered first, then saved to basePath + "/class".
			file.Render();
			file.SaveTo(basePath + "/" + GetDirectory(), logger);
		}
    }
}
