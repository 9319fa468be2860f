/*
 * Template function that returns its argument in upper case, converted under the current culture.
 */
using System;

namespace Ayuda.Functions
{

    /// <summary>
    /// 大文字に変換する関数
    /// </summary>
    class UpperFnc : BaseFnc
    {
        public override String function(String val)
        {
            return val.ToUpper();
        }
    }
}
