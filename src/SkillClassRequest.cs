/// <summary>
/// 查询技能信息
/// </summary>
public class SkillClassRequest : Request
{
    public SkillClassRequest()
        : base()
    {
        uri = "/skill/classes";
    }

    /// <summary>
    /// No login fields are added, so the form holds only the base constructor's API and device
    /// fields. ResponseType is not overridden, so the plain Response parses the reply.
    /// </summary>
    public static SkillClassRequest Request()
    {
        SkillClassRequest request = new SkillClassRequest();

        return request;
    }

    public override string GetUrl(string baseUrl)
    {
        string url = base.GetUrl(baseUrl);
        return url;
    }
}
