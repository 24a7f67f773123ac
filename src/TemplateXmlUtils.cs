/*
 * Stores ad records as `ad` elements under one root in template.xml, inside an ObriMex folder in
 * the user's personal folder, and reads them back. CreateAdXml writes a fresh file holding one ad,
 * replacing any existing file. AddAdXml appends to that file, so CreateAdXml must have run first.
 * GetAdInfoList rebuilds AdInfo objects from every ad element, and deleteAdInfo removes one by id;
 * all four depend on basePath and on the attribute names set in createAdNode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Obrimex
{
    class TemplateXmlUtils
    {
        public static string PATH = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar + "ObriMex";
        /// <summary>
        /// Static initializers run in order, so this is built from PATH's starting value, and
        /// reassigning PATH later leaves basePath unchanged.
        /// </summary>
        public static string basePath = PATH + Path.DirectorySeparatorChar + "template.xml";

        public static void CreateAdXml(AdInfo adInfo)
        {
            //新しいxmlドキュメントを作成。
            XDocument doc = new XDocument();

            doc.Declaration = new XDeclaration("1.0", "utf-8", "yes"); //XML宣言

            // ルート要素作成
            XElement rootAdNode = new XElement("adRoot");

            // ad(広告)
            XElement adNode = createAdNode(adInfo);

            // ルート要素にadノードを追加
            rootAdNode.Add(adNode);

            // ドキュメントにルート要素を追加
            doc.Add(rootAdNode);

            // Save errors are written to the console and passed on, so the caller learns that the
            // file was not written.
            try
            {
                // Only this method creates the folder; the other methods assume the file already
                // exists.
                if(!Directory.Exists(PATH))
                {
                    Directory.CreateDirectory(PATH);
                }
                // ドキュメントをtemplate.xmlファイル名で保存
                doc.Save(basePath);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                throw;
            }
        }

        private static XElement createAdNode(AdInfo adInfo)
        {
            // ad(広告)
            XElement adNode = new XElement("ad");
            // GetAdInfoList reads these attributes back by these exact names, so renaming one here
            // stops saved ads from loading.
            adNode.Add(new XAttribute("id", adInfo.id));
            adNode.Add(new XAttribute("isOrder", adInfo.isOrder));
            adNode.Add(new XAttribute("topChar", adInfo.topChar));
            adNode.Add(new XAttribute("isTopChar", adInfo.isTopChar));
            adNode.Add(new XAttribute("name", adInfo.name));
            // Each AdData becomes one content element, in list order, and that order is kept when
            // read back.
            foreach (AdData adData in adInfo.adDatas) {
                adNode.Add(new XElement("content", adData.adContent));
            }
            return adNode;
        }

        /// <summary>
        /// XElement.Load throws if the file is missing, and ids are not checked, so a repeated id
        /// gives two ads that deleteAdInfo cannot remove.
        /// </summary>
        public static void AddAdXml(AdInfo adInfo)
        {
            // 出力したXMLファイルを読み込
            XElement element = XElement.Load(basePath);

            // ad(広告)
            XElement adNode = createAdNode(adInfo);

            // ルート要素にadノードを追加する
            element.Add(adNode);

            // 出力したXMLファイルに保存する
            element.Save(basePath);
        }

        public static List<AdInfo> GetAdInfoList()
        {
            List<AdInfo> adInfoList = new List<AdInfo>();
            if(!File.Exists(basePath)) {
                return adInfoList;
            }
            // XML読み込み
            var xdoc = XElement.Load(basePath);
            // XMLで宣言されているad要素を列挙
           var adNodes = from ad in xdoc.Descendants("ad") select ad;

            Console.WriteLine("xml read start");
            // 1つ1つ読み込んでいく
            foreach (var adNode in adNodes)
            {
                Console.WriteLine(adNode);
                AdInfo adInfo = new AdInfo();
                // A missing attribute throws a NullReferenceException and a malformed number or
                // bool throws a FormatException, which aborts the whole list.
                adInfo.id = Int64.Parse(adNode.Attribute("id").Value);
                adInfo.isOrder = Boolean.Parse(adNode.Attribute("isOrder").Value);
                adInfo.isTopChar = Boolean.Parse(adNode.Attribute("isTopChar").Value);
                adInfo.topChar = adNode.Attribute("topChar").Value;
                adInfo.name = adNode.Attribute("name").Value;
                // Descendants matches content elements at any depth below this ad, not only direct
                // children.
                var contentNodes = adNode.Descendants("content").ToArray();
                List<AdData> adDatas = new List<AdData>();
                foreach (var contentNode in contentNodes)
                {
                    AdData adData = new AdData();
                    adData.adContent = contentNode.Value;
                    adDatas.Add(adData);
                }
                adInfo.adDatas = adDatas;
                adInfoList.Add(adInfo);
            }
            Console.WriteLine("xml read end");
            return adInfoList;
        }

        /// <summary>
        /// The id is compared as text, so "42" matches id="42" but "042" does not.
        /// </summary>
        public static void deleteAdInfo(string id)
        {
            if (!File.Exists(basePath))
            {
                return;
            }
            // XML読み込み
            var xdoc = XElement.Load(basePath);
            // 指定されたidのad要素を取得
            var adNode = (from ad in xdoc.Descendants("ad") where ad.Attribute("id").Value == id select ad).Single();
            // Single above throws when zero or several ads match, before anything is saved.
            adNode.Remove();

            xdoc.Save(basePath);
        }


    }
}
