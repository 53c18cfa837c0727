/*
 * Declares shared model contracts: enums for log kinds, selection scope and sort order, an
 * observer pair, the analyzer interface that turns a Page into alphabet pages, comics, episodes,
 * filled comic details and images, and delegate types for callbacks on versions, threads, pages,
 * sites, comics, episodes, images and data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ComicDown.Model;

namespace ComicDown.Model
{
    public enum LogType
    {
        Favourite,
        Inform
    }

    public enum SelectType
    {
        All,
        Marked,
        Common
    }

    public enum Order
    { Desc, Asc }

    /// <summary>
    /// Observers are typed as IObserver&lt;IObservable&gt;, so one observer can be attached to any
    /// subject regardless of its concrete class.
    /// </summary>
    public interface IObservable
    {
        void Attach(IObserver<IObservable> observer);
        void Detach(IObserver<IObservable> observer);
        void Notify();
    }

    /// <summary>
    /// The constraint limits T to observable types, so Update always receives a subject.
    /// </summary>
    public interface IObserver<T> where T : IObservable
    {
        void Update(T obj);
    }

    /// <summary>
    /// Both the running and the newer version are passed, letting a handler compare them.
    /// </summary>
    public delegate void NewVersionCallback(Version curVersion, Version newVersion);

    /// <summary>
    /// 无参数的事件处理程序
    /// </summary>
    public delegate void ThreadEvent();

	public delegate void NewEpisodeEvent(bool IsDownload);

    /// <summary>
    /// 获取网站下载信息
    /// </summary>
    public interface IAnalyzer
    {
        /// <summary>
        /// 解析连接续的地址
        /// </summary>
        List<PageAlphaBet> GetAlphaBetPages(Page page);
        /// <summary>
        /// 解析下一页连接续的地址
        /// </summary>
        PageAlphaBet GetAlphaBetNextPage(Page page);
        /// <summary>
        /// 解析漫画名和地址
        /// </summary>
        List<Comic> GetComics(Page page);
        /// <summary>
        /// 解析章节名和地址
        /// </summary>
        List<Episode> GetEpisodes(Page page);
        /// <summary>
        /// 填充漫画信息
        /// </summary>
        Comic FillComic(Page page);
        /// <summary>
        /// 解析图片地址
        /// </summary>
        List<Image> GetImages(Page page);
        /// <summary>
        /// 处理图片
        /// </summary>
        Image GetImage(Page page);
    }

    /// <summary>
    /// 处理页面委托
    /// </summary>
    public delegate void PageEvent(Page page);
    public delegate void SiteEvent(Site site);
    public delegate void ComicEvent(Comic comic);
    public delegate void EpisodeEvent(Episode episode);
    public delegate void ImageEvent(Image image);

    public delegate void GetDataDelegate(DataModelBase data);
}
