/*
 * Plain data holders for the guide book. GuideBookData records the current main page, sub page and
 * a list of sub page types. GuideBookPageItem pairs a page object with its sub page and page
 * number.
 */
using System.Collections.Generic;
using Common.Data;

using HeavyDutyInspector;
using UnityEngine;

namespace GuideBook
{
    /// <summary>
    /// 指南書的資料
    /// </summary>
    class GuideBookData
    {
        public MainPageType MainPage;
        public SubPageType SubPage;

        public List<SubPageType> SubPageTypeList;

        public GuideBookData()
        {
            // The list starts empty, never null, when the object is created.
            SubPageTypeList = new List<SubPageType>();
        }
    }

    class GuideBookPageItem
    {
        public GameObject Obj;
        public SubPageType SubPage;
        public int PageNumber;

        public GuideBookPageItem(GameObject obj, SubPageType type, int pageNumber)
        {
            Obj = obj;
            SubPage = type;
            PageNumber = pageNumber;
        }
    }
}
