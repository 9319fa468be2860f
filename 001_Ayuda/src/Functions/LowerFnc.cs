/*
 * Overrides BaseFnc.function to return the value lowercased by current-culture rules; a null value
 * throws.
 */
using System;
using Ayuda.Functions;
using Ayuda.Items;

namespace Ayuda.Functions
{

    /// <summary>
    /// 小文字に変換する関数
    /// </summary>
    class LowerFnc : BaseFnc
    {
        public override String function(String val)
        {
            return val.ToLower();
        }
    }
}
