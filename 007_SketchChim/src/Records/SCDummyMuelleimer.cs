/*
 * Defines a serializable dummy record that appears in both Grundriss and Aufriss with the same
 * flag pattern and carries no editable properties. Its static identity members are returned
 * unchanged by the SCDummyBaseRecord overrides.
 */
using System;
using System.Collections.Generic;
using SketchChim.SCProperties;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewData;

namespace SketchChim.Records
{
    [Serializable]
    public class SCDummyMuelleimer : Dummies.SCDummyBaseRecord
    {
        /// <summary>
        /// Both entries set only the third flag; the two differ in nothing but ViewType.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>
        {
            new ViewProperty(ViewType.Grundriss, false, false, true, false),
            new ViewProperty(ViewType.Aufriss, false, false, true, false),
        };
        public static StaticPropInfo STATICPROPINFO
        {
            get
            {
                return StaticPropInfo.DUMMY_TRASHCAN;
            }
        }

        public static StaticPropInfo MENUID
        {
            get
            {
                return StaticPropInfo.MENU_MUELLEIMER;
            }
        }

        public static string MEANINGFULNAME
        {
            get
            {
                return "Mülleimer";
            }
        }

        public override string GetMeaningfulName()
        {
            return MEANINGFULNAME;
        }

        public override StaticPropInfo GetDummyPropInfoType()
        {
            return STATICPROPINFO;
        }

        public override StaticPropInfo GetMenuPropInfoType()
        {
            return MENUID;
        }

        /// <summary>
        /// An empty list rather than null, so code that iterates descriptors finds zero entries
        /// instead of a null reference.
        /// </summary>
        public override List<SCProperties.SCPropertyDescriptor> PropertyDescriptors { get; } = new List<SCPropertyDescriptor>();   
    }
}
