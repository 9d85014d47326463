/*
 * Plain data shapes for a dialog sent to a user. A request form holds a title, a message and
 * items; each item has an id, label, kind, value, selection values and a value type. A response
 * item pairs an id with a value.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ServersideDialogInvokeHelper
{
    public class UserDialogRequestForm
    {
        public string Title { get; set; }
        public string Message { get;set; }  
        /// <summary>
        /// Starts as an empty list, never null on construction.
        /// </summary>
        public List<UserDialogRequestFormItem > Items { get; set; } = new List<UserDialogRequestFormItem>();
    }

    public class UserDialogRequestFormItem 
    {
        public string Id { get; set; }
        public string Label { get; set; }
        /// <summary>
        /// Defaults to Basic; being virtual, derived items can override it.
        /// </summary>
        public virtual FormItemType FormItemType { get; set; } = FormItemType.Basic;
        public object Value { get; set; }
        public object SelectionValues { get; set; }
        public FormItemValueType ValueType { get; set; }
    }

    public class UserDialogResponseFormItem
    {
        public string Id { get; set; }
        public object Value { get; set; } 
    }






}
