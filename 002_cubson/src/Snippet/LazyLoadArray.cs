/*
 * Snippet that takes exactly two arguments, a quoted table name and a PHP array expression. It
 * emits a loop that calls the loader of every lazy property on each element of that array.
 */
using System;
using System.Collections.Generic;

using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Object;

namespace cubson.Snippet
{
    class LazyLoadArray : AbstractSnippet
    {
        public LazyLoadArray()
        {
        }

        protected override int getMinParams ()
        {
            return 2;
        }

        protected override int getMaxParams ()
        {
            return 2;
        }

        protected override String[] execute ()
        {
            List<String> buff = new List<String> ();
            DatabaseDataModel model = null;

            String name = getString ( mParams[0] );
            if ( name != null ) {
                model = getDataModel ( name );
            }

            // Null is returned when the name is not quoted, the model can't be read, or no
            // property is lazy. Example: "'item'" and $items with a lazy property category give
            // foreach (array_keys($items) as $key) {, then \t$items[$key]->loadCategory();, then
            // }.
            if ( model != null ) {
                List<String> loaders = new List<String> ();
                foreach ( Property prop in model.Properties ) {
                    if ( prop.Lazy ) {
                        loaders.Add ( mParams[1] + "[$key]->load" + XoopsUtils.Ucfirst ( prop.EntityName ) + "();" );
                    }
                }

                if ( loaders.Count > 0 ) {
                    buff.Add ( "foreach (array_keys(" + mParams[1] + ") as $key) {" );
                    foreach ( String load in loaders ) {
                        buff.Add ( "\t" + load );
                    }
                    buff.Add ( "}" );
                    return buff.ToArray ();
                }
            }

            return null;
        }
    }
}
