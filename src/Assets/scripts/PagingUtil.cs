/*
 * Tracks paging over a flat item list. init derives the page count, changePage and
 * setCurrentPageNumber move the current page, and UpdateItems has a PagingInterface refresh the
 * current page and rebuilds the "current/total" text.
 */
using UnityEngine;
using System;

public class PagingUtil {

		protected int totalItemNum;
		protected int mPageIndex;
		protected int mPageCount;
        protected int itemNumberPerPage;
    
        private String pagingText = string.Empty;

        public void init(int totalItemNum, int itemNumberPerPage) {
            // Rounds up, so 25 items at 10 per page give (25+9)/10 = 3 pages. itemNumberPerPage
            // must not be zero, and the current page index is not reset here.
            mPageCount = (totalItemNum + itemNumberPerPage - 1) / itemNumberPerPage;
            this.itemNumberPerPage = itemNumberPerPage;
            this.totalItemNum = totalItemNum;
            pagingText = "1/" + mPageCount;
        }
    
		public void changePage(int iMove)
		{
			if(mPageCount <= 0) {
				return;
			}
			// Wraps in both directions: with 3 pages, index 0 moved by -1 becomes 2.
			mPageIndex += iMove;

			while(mPageIndex<0) {
				mPageIndex += mPageCount;
			}

			if(mPageIndex>=mPageCount) {
				mPageIndex %= mPageCount;
			}
		}

		public void setCurrentPageNumber(int page)
		{
			if( page > mPageCount - 1 )page = mPageCount - 1;
			if( page < 0 )page = 0;
			mPageIndex = page;
		}

		public void UpdateItems(PagingInterface pagingObject)
		{
			for (int i = 0; i < itemNumberPerPage; ++i) {
				int itemIndex = itemNumberPerPage * mPageIndex + i;
				if (itemIndex < totalItemNum) {
					pagingObject.UpdateItems(itemIndex, itemNumberPerPage);
				}
			}

			pagingText = string.Format("{0}/{1}", (mPageIndex + 1), mPageCount);
			
			pagingObject.setPageObjects();
			GC.Collect();
			Resources.UnloadUnusedAssets();
		}

        public string getPagingText()
        {
            return this.pagingText;
        }

		public int getIndex(int index)
		{
			return itemNumberPerPage * mPageIndex + index;
		}

		public int getPageCount()
		{
			return mPageCount;
		}

		public int getCurrentPage()
		{
			return mPageIndex;
		}
}
