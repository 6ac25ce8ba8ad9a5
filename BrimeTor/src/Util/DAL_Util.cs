/*
 * Finds where a keyword's text sits on the pages of a PDF read by iTextSharp and returns its
 * coordinates, mostly as SignaturePos boxes of page, lower-left and upper-right points. The main
 * path, GetKeyWordPositionList and GetKeyWordPositionList2, parses each page once into a
 * ContentPosition holding the page's text and one position per character. It then finds the
 * keyword's occurrences in that text, maps their coordinates through the page rotation and
 * converts them to boxes. The other methods parse each page through TextPositionRenderListener,
 * which sees one text chunk at a time, so they split the keyword and match the pieces on the same
 * baseline when it spans chunks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using iTextSharp.text.pdf;
using iTextSharp.text;
using System.util;
using iTextSharp.text.pdf.parser;
using BrimeTor.Util;
namespace BrimeTor.Util
{
	/// <summary>
	/// Render listener that appends one entry per text chunk holding the keyword: page number,
	/// estimated x, baseline y and the average character width of the chunk.
	/// </summary>
	class TextPositionRenderListener : IRenderListener
	{
		/// <summary>
		/// The caller keeps the result list and reads it once ProcessContent has finished; this
		/// listener only appends to it.
		/// </summary>
		public TextPositionRenderListener(string keyword, int pageNum, List<float[]> result)
		{
			this.keyword = keyword;
			this.pageNum = pageNum;
			this.result = result;
		}

		public void RenderText(TextRenderInfo textRenderInfo)
		{
			string text = textRenderInfo.GetText();
			if (text != null && text.Contains(keyword))
			{
				// IndexOf finds only the first hit in a chunk, and a keyword split across two
				// chunks is never seen here. The x value assumes equal character widths: for chunk
				// "ABCD" at X=100 with width 40 and keyword "C", index 2 gives x=100+2*40/4=120
				// and width 10.
				int index = text.IndexOf(keyword);
				RectangleJ baseRectangle = textRenderInfo.GetBaseline().GetBoundingRectange();
				float[] pos = new float[4];
				pos[0] = pageNum;

				// 计算关键字的位置  将左边下标后移 GetBoundingRectange得到的是一个字符串的区域坐标
				pos[1] = baseRectangle.X + index * baseRectangle.Width / (float)text.Length;
				pos[2] = baseRectangle.Y;
				pos[3] = baseRectangle.Width / (float)text.Length;

				result.Add(pos);
			}
		}

		private string keyword;

		private int pageNum;

		private List<float[]> result;

		public void BeginTextBlock()
		{
		}

		public void EndTextBlock()
		{
		}

		public void RenderImage(ImageRenderInfo arg0)
		{
		}
	}
	class PdfPropertyIProcesser
	{

		/// <summary>
		/// Index 0 keeps the first hit on each page, 1 the last hit on each page, 2 the first hit
		/// in the whole document and 3 the last; -1 keeps every hit, and any other value logs and
		/// adds nothing.
		/// </summary>
		public static List<SignaturePos> GetKeyWordPositionList(PdfReader pdfReader, string keyword, int index)
		{
			List<SignaturePos> listPos = new List<SignaturePos>();
			try
			{
				int numberOfPage = pdfReader.NumberOfPages;
				List<float[]> pagePositionList = new List<float[]>();

				// Index 2 and 3 first reduce each page to its first or last hit, and the list is
				// cut down to a single entry after all pages are done.
				int posIdx = index;
				if (index == 2)
				{
					posIdx = 0;
				}
				else if (index == 3)
				{
					posIdx = 1;
				}

				// PdfReader numbers pages from 1, so the loop runs from 1 to NumberOfPages
				// inclusive.
				for (int i = 1; i <= numberOfPage; i++)
				{
					ContentPosition posResult = PdfReaderHelper(pdfReader, i);
					List<float[]> keyPositions = getPositionList(posResult, keyword);
					if (keyPositions == null || keyPositions.Count == 0)
					{
						// 没找到关键字 继续下一页
						continue;
					}

					Rectangle pageSize = pdfReader.GetPageSize(i);
					int rotation = pdfReader.GetPageRotation(i);
					pagePositionList.AddRange(GetKeyPositionList(keyPositions, posIdx, pageSize, rotation));
				}

				listPos = convertToSignaturePosList(pagePositionList);
				if (listPos.Count == 0)
				{
					return listPos;
				}

				// 根据当前的用印类型的位置索引 处理成一个关键字时该返回的坐标个数
				if (index == 2)
				{
					// With index 2, only the first box of the earliest page that has a hit is
					// kept.
					SignaturePos sp = listPos[0];
					listPos.Clear();
					listPos.Add(sp);
				}
				else if (index == 3)
				{
					// With index 3, only the box from the last page that has a hit is kept.
					SignaturePos sp = listPos[listPos.Count - 1];
					listPos.Clear();
					listPos.Add(sp);
				}
				return listPos;
			} catch (System.Exception e) {
				// Any exception is logged and the boxes found so far are returned, so a failure
				// gives an empty or partial list rather than an exception.
				SystemLogger.Log("擦除key失败，找重复关键字的方法id： " + AssemblyVersionConfig.VersionConfig.MAIN_Pdfp_GetKeyWordPositionList, e);
				return listPos;
			}
		}

		/// <summary>
		/// Returns one list for each occurrence, in page order, and each list holds one box per
		/// keyword character; exceptions are swallowed and the partial result is returned.
		/// </summary>
		public static List<List<SignaturePos>> GetKeyWordPositionList2(PdfReader pdfReader, string keyword, int index)
		{
			List<SignaturePos> listPos = new List<SignaturePos>();
			List<List<SignaturePos>> resultList = new List<List<SignaturePos>>();
			try
			{
				int numberOfPage = pdfReader.NumberOfPages;
				List<float[]> pagePositionList = new List<float[]>();
				for (int i = 1; i <= numberOfPage; i++)
				{
					ContentPosition posResult = PdfReaderHelper(pdfReader, i);
					List<List<float[]>> keyPositions = getPositionList2(posResult, keyword);
					if (keyPositions == null || keyPositions.Count == 0)
					{
						// 没找到关键字 继续下一页
						continue;
					}

					Rectangle pageSize = pdfReader.GetPageSize(i);
					int rotation = pdfReader.GetPageRotation(i);
					for (int j = 0; j < keyPositions.Count; j++)
					{
						// The buffer is cleared for each occurrence; earlier results are safe
						// because convertToSignaturePosList builds a new list each time.
						pagePositionList.Clear();
						pagePositionList.AddRange(GetKeyPositionList(keyPositions[j], -1, pageSize, rotation));
						listPos = convertToSignaturePosList(pagePositionList);
						resultList.Add(listPos);
					}
				}
				return resultList;
			} catch {
				return resultList;
			}			
		}

		/// <summary>
		/// Returns the position of the first character of each occurrence that does not overlap
		/// another, or an empty list for an empty keyword.
		/// </summary>
		private static List<float[]> getPositionList(ContentPosition posResult, string keyword)
		{
			List<float[]> keyPositions = new List<float[]>();
			if (keyword.Length == 0)
			{
				return keyPositions;
			}

			// 起始下标的循环
			for (int idxKeyPos = 0; idxKeyPos < posResult.getContentBuilder().ToString().Length; idxKeyPos++)
			{
				int index = posResult.getContentBuilder().ToString().IndexOf(keyword, idxKeyPos);
				if (index == -1)
				{
					break;
				}
				float[] rect = posResult.getCharPositions()[index];
				keyPositions.Add(rect);
				// Setting the start to the match end minus one lets the loop increment move past
				// the match, so in "ababab" the keyword "aba" matches only at 0.
				idxKeyPos = index + keyword.Length - 1;
			}

			return keyPositions;
		}

		/// <summary>
		/// Same scan as getPositionList, but each occurrence gives the positions of all of its
		/// characters rather than just the first.
		/// </summary>
		private static List<List<float[]>> getPositionList2(ContentPosition posResult, string keyword)
		{
			List<List<float[]>> resultList = new List<List<float[]>>();
			List<float[]> idxList = new List<float[]>();
			if (keyword.Length == 0)
			{
				return resultList;
			}
			// 起始下标的循环
			for (int idxKeyPos = 0; idxKeyPos < posResult.getContentBuilder().ToString().Length; idxKeyPos++)
			{
				int index = posResult.getContentBuilder().ToString().IndexOf(keyword, idxKeyPos);
				if (index == -1)
				{
					break;
				}
				idxList = getPositionListByIndex(posResult,keyword,index);
				resultList.Add(idxList);
				idxKeyPos = index + keyword.Length - 1;
			}

			return resultList;
		}

		/// <summary>
		/// Takes keyword.Length consecutive character positions from the start index; the content
		/// string read here is not used.
		/// </summary>
		private static List<float[]> getPositionListByIndex(ContentPosition posResult, string keyword, int index)
		{
			List<float[]> keyPositions = new List<float[]>();
			string content = posResult.getContentBuilder().ToString();
			for (int idxKeyPos = 0; idxKeyPos < keyword.Length; idxKeyPos++)
			{
				float[] rect = posResult.getCharPositions()[index];
				keyPositions.Add(rect);
				index++;
			}

			return keyPositions;
		}

		/// <summary>
		/// 获得指定页的内容及各字符的位置
		/// </summary>
		private static ContentPosition PdfReaderHelper(PdfReader pdfReader, int pageNum)
		{
			// The raw content stream and the page's resource dictionary are both needed, because
			// fonts in the resources decide how the bytes become text.
			byte[] bytes = ContentByteUtils.GetContentBytesForPage(pdfReader, pageNum);

			// 主要是作为事件 在这个类里面通过每次定位单个字符时的事件来获得具体的定位信息
			CharPositionRenderListener render = new CharPositionRenderListener(pageNum);

			//Get page info
			PdfContentStreamProcessor processor = new PdfContentStreamProcessor(render);

			//Get Getdictionary
			PdfDictionary dic = pdfReader.GetPageN(pageNum);
			PdfDictionary resourcesDic = dic.GetAsDict(PdfName.RESOURCES);

			processor.ProcessContent(bytes, resourcesDic);
			return render.GetContentPosition();
		}

		/// <summary>
		/// 根据不同的索引 获得需要的关键位置
		/// </summary>
		private static List<float[]> GetKeyPositionList(List<float[]> pagePositionList, int index, Rectangle pageSize, int rotation)
		{// index -1 所有关键字的位置 0 第一个关键字位置 1 最后一个关键字位置

			// Index 0 and 1 read the first or last entry directly, so the list must not be empty;
			// both callers skip pages with no hits.
			List<float[]> result = new List<float[]>();
			if (index == -1)
			{
				foreach (float[] pos in pagePositionList)
				{
					float[] newpPos = TranslatePagePos(pos, pageSize, rotation);
					result.Add(newpPos);
				}
			}
			else if (index == 0)
			{
				float[] pos = pagePositionList[0];
				// 调用新定义的坐标转换函数
				pos = TranslatePagePos(pos, pageSize, rotation);
				result.Add(pos);
			}
			else if (index == 1)
			{
				int idx = pagePositionList.Count - 1;
				float[] pos = pagePositionList[idx];
				// 调用新定义的坐标转换函数
				pos = TranslatePagePos(pos, pageSize, rotation);
				result.Add(pos);
			}
			else
			{
				SystemLogger.Log("PDF文档中获取不到正确的关键字位置信息！");
			}

			return result;
		}

		/// <param name="pos">pos[0]：当前页码；pos[1]：x坐标  pos[2]：y坐标</param>
		/// <param name="pageSize">当前页的宽和高</param>
		/// <param name="rotation">当前文件的旋转度：正的右旋</param>
		private static float[] TranslatePagePos(float[] pos, Rectangle pageSize, int rotation)
		{
			float pageWidth = pageSize.Width;
			float pageHeight = pageSize.Height;
			// Each 90-degree step maps (x, y) to (y, width - x) and swaps width and height. For a
			// 600x800 page at rotation 90, (100, 200) becomes (200, 500). The loop runs while
			// rotation is above zero, so 0 leaves the point unchanged, and the array passed in is
			// changed in place and returned.
			while (rotation > 0)
			{
				float tmp = pos[1];
				pos[1] = pos[2];
				pos[2] = pageWidth - tmp;

				tmp = pageWidth;
				pageWidth = pageHeight;
				pageHeight = tmp;

				if (pos[1] < 0)
				{
					pos[1] += pageWidth;
				}
				if (pos[2] < 0)
				{
					pos[2] += pageHeight;
				}
				rotation -= 90;
			}
			return pos;
		}

		/// <summary>
		/// Each entry must hold at least five values: page, x, y, width and height.
		/// </summary>
		private static List<SignaturePos> convertToSignaturePosList(List<float[]> listPos)
		{
			//将pagePositionList转换成signaturePosList
			List<SignaturePos> signaturePosList = new List<SignaturePos>();
			for (int i = 0; i < listPos.Count; i++)
			{
				float[] pos = listPos[i];
				int atPage = (int)pos[0];

				float lx = pos[1];  // 左下
				float ly = pos[2];

				float ww = pos[3];  // 宽
				float hh = pos[4];  // 高

				float rx = lx + ww;  // 右上
				float ry = ly + hh;
				SignaturePos signaturePos = new SignaturePos(atPage, lx, ly, rx, ry);
				signaturePosList.Add(signaturePos);
			}
			return signaturePosList;
		}

		/// <summary>
		/// Searches from the last page to the first and returns on the first match. The result is
		/// null when nothing matches, when the keyword is empty or when an exception occurs.
		/// </summary>
		public float[] GetKeyWordPosition(PdfReader pdfReader, string keyword)
		{
			try
			{
				float[] pos = null;
				int numberOfPages = pdfReader.NumberOfPages;
				PdfReaderContentParser pdfReaderContentParser = new PdfReaderContentParser(pdfReader);
				for (int i = numberOfPages; i > 0; i--)
				{
					// The full keyword is tried first, then shorter prefixes. A full match returns
					// its four-value entry directly.
					for (int j = keyword.Length; j > 0; j--)
					{
						string keywordSub = keyword.Substring(0, j);
						List<float[]> listPos = new List<float[]>();
						pdfReaderContentParser.ProcessContent(i, new TextPositionRenderListener(keywordSub, i, listPos));
						if (listPos.Count > 0 && j == keyword.Length)
						{
							pos = listPos[0];
							return pos;
						}
						else if (listPos.Count > 0 && j < keyword.Length)
						{
							// When only a prefix is found, the rest of the keyword is searched on
							// the same page. The result is a three-value entry of page, x and y,
							// taken from the prefix hit whose baseline y equals that of a
							// remainder hit, checking the latest hits first.
							string keywordSub2 = keyword.Substring(j);
							List<float[]> listPos2 = new List<float[]>();
							pdfReaderContentParser.ProcessContent(i, new TextPositionRenderListener(keywordSub2, i, listPos2));
							for (int m = listPos.Count - 1; listPos.Count > 0 && m >= 0; m--)
							{
								for (int n = listPos2.Count - 1; listPos2.Count > 0 && n >= 0; n--)
								{
									if (listPos[m][2] == listPos2[n][2])
									{
										pos = new float[3];
										pos[0] = i;
										pos[1] = listPos[m][1];
										pos[2] = listPos[m][2];
										return pos;
									}
								}
							}
						}
					}
				}
				return pos;
			}
			catch (System.Exception e)
			{
				SystemLogger.Log("PDF文档中获取不到正确的关键字位置信息！", e);
				return null;
			}
		}
		/// <summary>
		/// 开发阶段使用的方法---index==0 表示正文第一次出现的， index==1  表示正文最后一个出现的
		/// </summary>
		public static List<SignaturePos> GetKeyWordPositionList_Obsolete(PdfReader pdfReader, string keyword, int index)
		{

			// Start time for the elapsed-time debug log written before returning.
			DateTime timeA = DateTime.Now;

			try
			{
				int numberOfPage = pdfReader.NumberOfPages;
				List<SignaturePos> signaturePosList = new List<SignaturePos>();
				PdfReaderContentParser readerContentParser = new PdfReaderContentParser(pdfReader);

				for (int i = 1; i <= numberOfPage; i++)
				{
					List<SignaturePos> listPos = null;
					listPos = getAllKeywordPos_Obsolete(readerContentParser, i, keyword);
					if (listPos != null && listPos.Count > 0)
					{
						// Any index other than 0 takes the last hit on the page.
						int posIdx = index == 0 ? 0 : listPos.Count - 1;
						SignaturePos pos = listPos[posIdx];
						//转换坐标系
						iTextSharp.text.Rectangle pageSize = pdfReader.GetPageSize(i);
						int rotation = pdfReader.GetPageRotation(i);
						float pageWidth = pageSize.Width;
						float pageHeight = pageSize.Height;
						// Same rotation step as TranslatePagePos, but applied to the box's lx and
						// ly only; rx and ry keep their unrotated values.
						while (rotation > 0)
						{
							float tmp = pos.lx;
							pos.lx = pos.ly;
							pos.ly = pageWidth - tmp;

							tmp = pageWidth;
							pageWidth = pageHeight;
							pageHeight = tmp;

							if (pos.lx < 0)
							{
								pos.lx += pageWidth;
							}
							if (pos.ly < 0)
							{
								pos.ly += pageHeight;
							}
							rotation -= 90;
						}

						signaturePosList.Add(pos);
					}
				}

				DateTime timeB = DateTime.Now;
				SystemLogger.DebugLog("PDF签名的时间: " + (timeB - timeA).ToString());
				return signaturePosList;
			}
			catch (System.Exception ex)
			{
				SystemLogger.Log("PDF获取关键字位置失败", ex);
				return null;
			}
		}

		/// <summary>
		/// Looks at the one given page and returns the first hit (index 0) or the last hit, without
		/// rotation mapping; it returns null on exception.
		/// </summary>
		public static List<SignaturePos> GetKeyWordPositionList2(PdfReader pdfReader, string keyword, int index, int pageNum)
		{
			try
			{
				List<SignaturePos> signaturePosList = new List<SignaturePos>();
				PdfReaderContentParser readerContentParser = new PdfReaderContentParser(pdfReader);
				List<SignaturePos> listPos = null;
				listPos = getAllKeywordPos_Obsolete(readerContentParser, pageNum, keyword);
				if (listPos != null && listPos.Count > 0)
				{
					index = index == 0 ? 0 : listPos.Count - 1;
					signaturePosList.Add(listPos[index]);
				}
				return signaturePosList;
			} catch (System.Exception e) {
				SystemLogger.Log("PDF文档中获取不到正确的关键字位置信息！", e);
				return null;
			}

		}

		/// <summary>
		/// 得到每个字单位
		/// </summary>
		private static List<SignaturePos> getEveryWordPos(PdfReaderContentParser readerContentParser, int pageNum, string keyword)
		{
			
			// Boxes are built from the listener's average character width, and the height is set
			// equal to that width, so each box is square.
			List<SignaturePos> signaturePosList = new List<SignaturePos>();
			List<float[]> listPos = new List<float[]>();
			readerContentParser.ProcessContent(pageNum, new TextPositionRenderListener(keyword, pageNum, listPos));

			//将关键字pos转换成SignaturePos
			for (int i = 0; i < listPos.Count; i++)
			{
				try
				{
					float[] pos = listPos[i];
					int atPage = (int)pos[0];

					float lx = pos[1];  // 左下
					float ly = pos[2];

					float ww = pos[3];  // 宽

					float rx = lx + ww;  // 右上
					float ry = ly + ww;
					SignaturePos signaturePos = new SignaturePos(atPage, lx, ly, rx, ry);
					signaturePosList.Add(signaturePos);
				}
				catch
				{
				}

			}
			return signaturePosList;
		}

		/// <summary>
		/// Recursive search that returns the boxes of keyword starts on one page. Whole-chunk
		/// matches are used first. Otherwise the keyword is split into all but its last character
		/// and the last character, and each part is located recursively.
		/// </summary>
		private static List<SignaturePos> getAllKeywordPos_Obsolete(PdfReaderContentParser readerContentParser, int pageNum, string keyword)
		{
			try
			{
				List<SignaturePos> keywordPos = new List<SignaturePos>();
				if (keyword.Length <= 0)
				{
					return keywordPos;
				}

				// When the whole keyword sits in some chunk, these hits are returned and splitting
				// is skipped.
				List<SignaturePos> eachWord = getEveryWordPos(readerContentParser, pageNum, keyword);
				if (eachWord.Count > 0)
				{
					for (int i = 0; i < eachWord.Count; i++)
					{
						keywordPos.Add(eachWord[i]);
					}
				}
				else if (keyword.Length > 1)
				{
					//算关键词的几个字符 --------递归调用  
					string keywordsub1 = keyword.Substring(0, keyword.Length - 1);
					string keywordsub2 = keyword.Substring(keyword.Length - 1);
					//分别取左边字符和右边字符的位置
					List<SignaturePos> leftPos = getAllKeywordPos_Obsolete(readerContentParser, pageNum, keywordsub1);
					List<SignaturePos> rightPos = getAllKeywordPos_Obsolete(readerContentParser, pageNum, keywordsub2);

					//用左边字符的左下位置和右边字符的左下位置比较算出日期关键词左下坐标
					for (int i = 0; leftPos.Count > 0 && i < leftPos.Count; i++)
					{
						for (int j = 0; rightPos.Count > 0 && j < rightPos.Count; j++)
						{
							float[] left = new float[4];
							float[] right = new float[4];
							SignaturePos l = leftPos[i];
							SignaturePos r = rightPos[j];
							left[0] = l.atPage;
							left[1] = l.lx;
							left[2] = l.ly;
							left[3] = System.Math.Abs(l.lx - l.rx);

							right[0] = r.atPage;
							right[1] = r.lx;
							right[2] = r.ly;
							right[3] = System.Math.Abs(r.lx - r.rx);

							//如果左边字符与右边字符的y坐标相同且右边字符横坐标在左边字符之后约左边字符长度的地方 则确定keyword的左下坐标
							float lff = 0;
							if (keywordsub1.Length > 1)
							{
								lff = (float)(keywordsub1.Length - 0.5) * left[3];
							}
							float lf = (float)(keywordsub1.Length + 0.5) * left[3];
							// A left hit is kept when a right hit shares its baseline and starts
							// within half a character of where the left part should end. With a
							// two-character left part and width 10, the right x must be between
							// lx+15 and lx+25. With a one-character left part, lff is 0, so the
							// range is lx to lx+15.
							if (left[2] == right[2] && right[1] >= (left[1] + lff) && right[1] <= (left[1] + lf))
							{
								keywordPos.Add(leftPos[i]);
							}
						}
					}

				}
				return keywordPos;
			}
			catch (System.Exception e)
			{
				SystemLogger.Log("PDF获取关键字位置失败", e);
				return null;
			}

		}
	}
}
