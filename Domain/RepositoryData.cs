using Domain;
namespace Domain
{
    /// <summary>
    /// Describes how one value maps to a UI control: which methods get and set it, its data source,
    /// sizing, display text and format.
    /// </summary>
    public class RepositoryData
    {
        string m_TypeName;              // '100' for games
        string m_ControlTypeId;         // '200' for cards...
        string m_Text;                  //nice form - Points:
        string m_Type;

        //PointsType - for 'GetTextBoxText'
        string m_SetMethodName;              //abs name for TextBoxText
        string m_GetMethodName;             //property name for 'GetTextBoxText' in cell

        // NumDigitsProperty - for 'GetIntFromCombo', 'GetSelectedItemName'
        string m_PropertyName;              //for 'GetIntFromCombo'....'IntValue', for GetSelectedItemName...'SelectedItemName'...
        string m_Datasource;                 //for GetIntFromCombo
        int m_MinDigits;            //used to size combos...

        /// <summary>
        /// m_CallingObj is a string here, unlike the object-typed CallingObj in CommandInfo.
        /// </summary>
        string m_CallingObj;
        string m_IdMethodName;

        int m_ValueAttributes;      //for sorting (not above 0)

        string m_DisplayName;
        string m_Tooltip;
        string m_DefaultValue;
        string m_Category;
        string m_Format;
    }
}
