namespace Veltelio.Postprocessor.Dom.Fundamental
{
    /// <summary>
    /// A list that keys its elements by Id.
    /// </summary>
    internal interface IIdentifiedList
    {
        void ChangeId(string a_oldId, IIdentified a_element);
    }
}
