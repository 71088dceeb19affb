/*
 * Maps one of three fixed template snippet names to its snippet class.
 */
namespace cubson.Snippet{
	class TemplateSnippetFactory
	{
		public static AbstractSnippet getInstance(string name,string[] param){
            AbstractSnippet instance = null;
			switch(name){
                case "html_options":
                    instance = new HtmlOptions();
                    break;
                case "html_radios":
                    instance = new HtmlRadios();
                    break;
                case "html_checkbox_array":
                    instance = new HtmlCheckboxArray();
                    break;
            }

            // Any other name returns null without setting an operation or parameters. A match gets
            // the name and the parameters before it is returned.
            if(instance != null){
                instance.setOperation(name);
                instance.setParam(param);
            }
			return instance;
		}
	}
}
