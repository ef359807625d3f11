using System;

namespace Britetro.Common.Expand
{
    /// <summary>  
    /// 扩展Enum相关的方法  
    /// </summary>  
    public static class _Enum
    {
        /// <summary>  
        /// 根据枚举的值来获取对应的名称,并且必须指定枚举类型  
        /// </summary>  
        /// <typeparam name="T"></typeparam>  
        /// <param name="e"></param>  
        /// <returns></returns>  
        public static string ToName<T>(this Enum e)
        {
            // T cannot be inferred and must be given. GetName returns null when T has no member
            // with e's value.
            return Enum.GetName(typeof(T), e);
        }
    }
}
