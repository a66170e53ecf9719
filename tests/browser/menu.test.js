const test = require('node:test');
const assert = require('node:assert');
const { launch, open, status } = require('./site');

let browser;
test.before(async () => { browser = await launch(); });
test.after(async () => { await browser.close(); });

const event = (page, text) => page.locator('.scheduler_event', { hasText: text });
const menu = (page) => page.locator('.mytheme_main');

async function rightClick(page, text) {
  const box = await event(page, text).boundingBox();
  await page.mouse.click(box.x + 5, box.y + 5, { button: 'right' });
  return { x: box.x + 5, y: box.y + 5 };
}

test('right click opens the menu at the mouse; a click elsewhere or leaving it closes it', async () => {
  const page = await open(browser, 'test/Scheduler.aspx?right=ContextMenu');
  const at = await rightClick(page, 'Alpha');
  const box = await menu(page).boundingBox();
  assert.deepStrictEqual([Math.round(box.x), Math.round(box.y)], [Math.round(at.x), Math.round(at.y)]);
  assert.strictEqual(await page.locator('.mytheme_title').textContent(), 'Actions');
  assert.deepStrictEqual(await page.locator('.mytheme_item').allTextContents(), ['Show', 'Delete', 'Remove']);
  assert.strictEqual(await menu(page).evaluate((d) => d.style.zIndex + ' ' + (d.style.boxShadow !== 'none')), '50 true');
  await page.mouse.click(700, 400);
  assert.strictEqual(await menu(page).count(), 0);

  await rightClick(page, 'Alpha');
  await page.mouse.move(at.x + 20, at.y + 20);
  await page.mouse.move(at.x - 30, at.y - 30);
  assert.strictEqual(await menu(page).count(), 0);
});

test('a JavaScript item runs its script with e', async () => {
  const page = await open(browser, 'test/Scheduler.aspx?right=ContextMenu');
  await rightClick(page, 'Alpha');
  await page.click('.mytheme_item >> text=Show');
  assert.strictEqual(await status(page, 'js menu'), 'js menu 1');
  assert.strictEqual(await menu(page).count(), 0);
});

test('CallBack and PostBack items raise EventMenuClick', async () => {
  const page = await open(browser, 'test/Scheduler.aspx?right=ContextMenu');
  await rightClick(page, 'Alpha');
  await page.click('.mytheme_item >> text=Delete');
  assert.strictEqual(await status(page, 'menu'), 'menu delete 1 2026-01-05T02:00:00 A Ann');
  assert.strictEqual(await event(page, 'Alpha').count(), 0);

  const post = await open(browser, 'test/Scheduler.aspx?right=ContextMenu');
  await rightClick(post, 'Alpha');
  await Promise.all([post.waitForNavigation(), post.click('.mytheme_item >> text=Remove')]);
  assert.strictEqual(await post.textContent('#status'), 'menu remove 1 2026-01-05T02:00:00 A Ann');
  assert.strictEqual(await event(post, 'Alpha').count(), 0);
});

test('an event whose ContextMenuClientName names another menu opens that menu', async () => {
  const page = await open(browser, 'test/Scheduler.aspx?right=ContextMenu');
  await rightClick(page, 'Beta');
  await page.click('text=Other');
  assert.strictEqual(await status(page, 'other'), 'other 2');
});
