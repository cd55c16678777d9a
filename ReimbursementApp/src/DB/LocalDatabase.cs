using ReimbursementApp.DB.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ReimbursementApp.DB
{
    /// <summary>
    /// 本機資料庫
    /// </summary>
    public class LocalDatabase
    {
        /// <summary>
        /// 資料庫
        /// </summary>
        readonly SQLite.SQLiteAsyncConnection database;

        /// <summary>
        /// 建構函數
        /// </summary>
        /// <param name="dbPath"></param>
        public LocalDatabase(string dbPath)
        { 
            // The second argument stores DateTime values as ticks, so ContentDto.LastUpdated is
            // read back at full precision; changing it changes how existing rows are read.
            database = new SQLite.SQLiteAsyncConnection(dbPath, true);
            // Each call creates the table if it is absent, or adds new DTO columns to an existing
            // table without touching its rows; it is waited for, so no query runs before its table
            // exists and a creation error is thrown here.
            database.CreateTableAsync<ContentDto>().Wait();
            database.CreateTableAsync<CustomerDto>().Wait();
            database.CreateTableAsync<BookmarksDto>().Wait();
            database.CreateTableAsync<MemberInstitutionDto>().Wait();
        }

        /// <summary>
        /// 新增客戶資料
        /// </summary>
        /// <param name="_Customer"></param>
        public Task<int> InsertCustomerAsync(CustomerDto _Customer)
        {
            return database.InsertOrReplaceAsync(_Customer);
        }

        /// <summary>
        /// 取得客戶設定資料
        /// </summary>
        /// <returns></returns>
        public Task<CustomerDto> GetCustomerSetting()
        {
            // Returns null when nothing has been saved; the table holds the one row with Id 1.
            return database.Table<CustomerDto>().FirstOrDefaultAsync();
        }


        /// <summary>
        /// 取得客戶設定資料筆數
        /// </summary>
        /// <returns></returns>
        public int GetCustomerSettingRowCount()
        {
            // Waits synchronously for the query, then loads every row and counts them in memory.
            return database.Table<CustomerDto>().ToListAsync().Result.Count;
        }

        #region Content

        /// <summary>
        /// 取得靜態內容列表
        /// </summary>
        /// <returns></returns>
        public Task<List<ContentDto>> GetPageContentListAsync()
        {
            return database.Table<ContentDto>().ToListAsync();
        }

        /// <summary>
        /// 取得靜態內容列表
        /// </summary>
        /// <returns></returns>
        public Task<List<ContentDto>> GetPageContentListsByIdsAsync(List<int> pageIds)
        {
            // Contains becomes an SQL IN list, so an empty list matches no rows.
            return database.Table<ContentDto>().Where(x => pageIds.Contains(x.PageId)).ToListAsync();
        }

        /// <summary>
        /// 透過 Key 取得靜態內容
        /// </summary>
        /// <param name="pageId"></param>
        /// <returns></returns>
        public Task<ContentDto> GetPageContentByIdAsync(int pageId)
        {
            // PageId is not the key, so several rows may share it and only one is returned; null
            // when none match.
            return database.Table<ContentDto>().Where(i => i.PageId == pageId).FirstOrDefaultAsync();
        }

        /// <summary>
        /// 新增靜態內容
        /// </summary>
        /// <param name="pageContents"></param>
        /// <returns></returns>
        public Task<int> InsertPageContentsAsync(List<ContentDto> pageContents)
        {
            // The true argument wraps the batch in one transaction, so either all rows are
            // inserted or none. Each row gets a new Id, and PageId values may repeat.
            return database.InsertAllAsync(pageContents, true);
        }

        /// <summary>
        /// 新增靜態內容
        /// </summary>
        /// <param name="pageContent"></param>
        /// <returns></returns>
        public Task<int> InsertPageContentAsync(ContentDto pageContent)
        {
            return database.InsertAsync(pageContent);
        }

        /// <summary>
        /// 更新靜態內容
        /// </summary>
        /// <param name="pageContent"></param>
        /// <returns></returns>
        public Task<int> UpdatePageContentAsync(ContentDto pageContent)
        {
            // Matches on Id only, so a content that was never inserted updates nothing and returns
            // 0.
            return database.UpdateAsync(pageContent);
        }

        /// <summary>
        /// 刪除靜態內容
        /// </summary>
        /// <param name="pageContent"></param>
        /// <returns></returns>
        public Task<int> DeletePageContentAsync(ContentDto pageContent)
        {
            return database.DeleteAsync(pageContent);
        }

        /// <summary>
        /// 刪除所有靜態內容
        /// </summary>
        /// <returns></returns>
        public Task<int> DeleteAllPageContentsAsync()
        {
            // The autoincrement counter is not reset, so later inserts continue after the highest
            // Id used before.
            return database.DeleteAllAsync<ContentDto>();
        }

        #endregion Content

        #region Bookmark

        /// <summary>
        /// 新增我的最愛內容
        /// </summary>
        /// <param name="Bookmark"></param>
        /// <returns></returns>
        public Task<int> InsertBookmarkAsync(BookmarksDto Bookmark)
        {
            // Each call gets a new BookmarkId, and nothing here stops two bookmarks sharing one
            // AssetId.
            return database.InsertAsync(Bookmark);
        }

        /// <summary>
        /// 刪除我的最愛內容
        /// </summary>
        /// <param name="Bookmark"></param>
        /// <returns></returns>
        public Task<int> DeleteBookmarkAsync(BookmarksDto Bookmark)
        {
            // Deletes by AssetId rather than BookmarkId, so every bookmark for that drug is
            // removed and the argument's BookmarkId is ignored.
            return database.Table<BookmarksDto>().DeleteAsync(x => x.AssetId == Bookmark.AssetId);
        }

        /// <summary>
        /// 我的最愛內容數
        /// </summary>
        /// <returns></returns>
        public Task<int> GetBookmarkRowCount()
        {
            // The count is computed synchronously, so the returned task has already completed.
            return Task.FromResult(database.Table<BookmarksDto>().ToListAsync().Result.Count);

        }
        /// <summary>
        /// 取得我的最愛
        /// </summary>
        /// <returns></returns>
        public async Task<List<BookmarksDto>> GetBookmarksList()
        {

            return await database.Table<BookmarksDto>().ToListAsync();
        }
        #endregion Bookmark

        #region MemberInstitution

        /// <summary>
        /// 取得會員機構列表
        /// </summary>
        /// <returns></returns>
        public async Task<List<MemberInstitutionDto>> GetMemberInstitutionListAsync()
        {
            return await database.Table<MemberInstitutionDto>().ToListAsync();
        }

        /// <summary>
        /// 取得所有會員機構列表
        /// </summary>
        /// <returns></returns>
        public Task<List<MemberInstitutionDto>> GetAllMemberInstitutionsAsync()
        {
            return database.Table<MemberInstitutionDto>().ToListAsync();
        }

        /// <summary>
        /// 透過會員機構編號列表取得會員機構列表
        /// </summary>
        /// <returns></returns>
        public Task<List<MemberInstitutionDto>> GetMemberInstitutionsByIdsAsync(List<int> memberGroupIds)
        {
            // An empty list matches no rows.
            return database.Table<MemberInstitutionDto>().Where(x => memberGroupIds.Contains(x.GroupId)).ToListAsync();
        }
        /// <summary>
        /// 透過會員機構編號取得會員機構
        /// </summary>
        /// <param name="memberGroupId"></param>
        /// <returns></returns>
        public Task<MemberInstitutionDto> GetMemberInstitutionByIdAsync(int memberGroupId)
        {
            // GroupId is the primary key, so this gives at most one row, or null.
            return database.Table<MemberInstitutionDto>().Where(i => i.GroupId == memberGroupId).FirstOrDefaultAsync();
        }


        /// <summary>
        /// 新增或取代內容
        /// </summary>
        /// <param name="MemberInstitution"></param>
        /// <returns></returns>
        public Task<int> InsertOrReplaceMemberInstitutionsAsync(MemberInstitutionDto MemberInstitution)
        {
            // Unlike InsertMemberInstitutionAsync, this keeps the supplied GroupId. With GroupId 5
            // it overwrites the row with key 5, or creates it.
            return database.InsertOrReplaceAsync(MemberInstitution);
        }


        /// <summary>
        /// 新增內容
        /// </summary>
        /// <param name="MemberInstitution"></param>
        /// <returns></returns>
        public Task<int> InsertMemberInstitutionAsync(MemberInstitutionDto MemberInstitution)
        {
            // The supplied GroupId is ignored and a new one is assigned.
            return database.InsertAsync(MemberInstitution);
        }

        /// <summary>
        /// 更新內容
        /// </summary>
        /// <param name="MemberInstitution"></param>
        /// <returns></returns>
        public Task<int> UpdateMemberInstitutionAsync(MemberInstitutionDto MemberInstitution)
        {
            return database.UpdateAsync(MemberInstitution);
        }

        /// <summary>
        /// 刪除內容
        /// </summary>
        /// <param name="MemberInstitution"></param>
        /// <returns></returns>
        public Task<int> DeleteMemberInstitutionAsync(MemberInstitutionDto MemberInstitution)
        {
            return database.DeleteAsync(MemberInstitution);
        }

        /// <summary>
        /// 刪除所有內容
        /// </summary>
        /// <returns></returns>
        public Task<int> DeleteAllMemberInstitutionsAsync()
        {
            return database.DeleteAllAsync<MemberInstitutionDto>();
        }

        #endregion MemberInstitution
    }
}
