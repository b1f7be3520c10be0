using Microsoft.Extensions.Localization;
using System.Linq.Expressions;

namespace RenneVik.Localization.Json;

public static class StringLocalizerExtensions
{
    /// <summary>
    /// 获取强类型成员(属性、字段、方法名称)访问的本地化字符串
    /// </summary>
    /// <param name="stringLocalizer"></param>
    /// <param name="propertyExpression"></param>
    /// <typeparam name="TResource"></typeparam>
    /// <returns></returns>
    public static LocalizedString GetString<TResource>(this IStringLocalizer stringLocalizer,
       Expression<Func<TResource, string>> propertyExpression)
    {
        // 获取属性、字段、方法的访问名称且无需通过反射。
        var memberName = propertyExpression.Body is MethodCallExpression methodCall ? methodCall.Method.Name : (propertyExpression.Body as MemberExpression).Member.Name;
        // The expression body is a member access or a method call, e.g. x => x.Title looks up the
        // key "Title" and x => x.ToString() the key "ToString".
        return stringLocalizer[memberName];
    }
}
