/*
 * Holds the UI widgets for one task row (picture, description, progress, currency icon and
 * reward), plus the owning ID and a finished flag. It does no work itself; every property only
 * gets or sets its backing field.
 */
using UnityEngine;

public class TaskCorim
{
    public int Id
    {
      get { return id; }
       set { id = value; }
    }

     int id;//属于哪个ID
              UITexture taskPic; //任务的图片
              UILabel taskStr;//任务的描述文字
              UILabel taskProgress; //任务的进度
              UITexture tokenType; //任务金钱的类型如  金币icon
              UILabel tokenCount; // 任务金钱
              /// <summary>
              /// Only stored here; nothing in this class derives it from task state.
              /// </summary>
              bool _isFinished; //是否已经完成

              public UITexture TaskPic
              {
                  get{ return taskPic; }
                  set{ taskPic = value;}
              }

              public UILabel TaskStr
              {
                  get { return taskStr; }
                  set { taskStr = value; }
              }

              public UILabel TaskProgress
              {
                  get { return taskProgress; }
                  set { taskProgress = value; }
              }

              public UITexture TokenType
              {
                  get { return tokenType; }
                  set { tokenType = value; }
              }

              public UILabel TokenCount
              {
                  get { return tokenCount; }
                  set { tokenCount = value; }
              }

              public bool IsFinished
              {
                  get { return _isFinished; }
                  set { _isFinished = value; }
              }
} 
