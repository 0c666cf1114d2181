// An event of a native plug-in: who sent it and what it carries.
public class CEvent
{
    public object dispatcher;
    public object data;
}
